namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// Size of a rich-text line or block; OffsetY is how far superscripts reach above its top
    /// (zero or negative).
    /// </summary>
    public class KDCRichSize
    {
        public KDCRichSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }

        public float Height { get; set; }

        public float OffsetY { get; set; }
    }
}
