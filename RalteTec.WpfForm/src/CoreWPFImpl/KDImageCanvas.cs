/*
 * Overrides text measurement for the image canvas. Only the first path of the options is examined:
 * if it is text, its bounds come from DrawingCommonTool.TextBoundsMeasure, using
 * KDCTextUtils.MeasureType for node text and Measure otherwise. Empty path lists and non-text
 * paths yield a zero rectangle.
 */
namespace RalteTec.WpfForm.CoreWPFImpl
{
    public class KDImageCanvas : TalleFen.DrawImageCoreCanvas
    {
        public override TalleFen.KDRectangle MeasureTextBounds(TalleFen.KDOptionCLR opts)
        {
            // These zeros form the rectangle that is returned whenever no text path is measured.
            float boundsMinX = 0;
            float boundsMinY = 0;
            float boundsMaxX = 0;
            float boundsMaxY = 0;

            if (opts.Paths.Count > 0)
            {
                var shape = opts.Paths[0];

                if (shape.PathType == TalleFen.KDPathType.PathText)
                {
                    if (shape.Text.IsNode == true)
                    {
                        return PublicClass.DrawingCommonTool.TextBoundsMeasure(opts, new WPFCanvasCore.KDCTextUtils().MeasureType);
                    }
                    return PublicClass.DrawingCommonTool.TextBoundsMeasure(opts, new WPFCanvasCore.KDCTextUtils().Measure);
                }
            }

            return new TalleFen.KDRectangle(boundsMinX, boundsMinY, boundsMaxX, boundsMaxY);
        }
    }
}
