using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// Canvas that hosts the DrawingVisuals the drawing code renders into (palette, page, rulers,
    /// export images); they are drawn above the canvas's own children.
    /// </summary>
    public class KDDrawingCanvas : Canvas
    {
        private readonly List<Visual> visuals = new List<Visual>();

        public void AddVisual(Visual visual)
        {
            visuals.Add(visual);
            AddVisualChild(visual);
        }

        public void Clear()
        {
            foreach (Visual visual in visuals)
            {
                RemoveVisualChild(visual);
            }
            visuals.Clear();
        }

        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount + visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            int baseCount = base.VisualChildrenCount;
            return index < baseCount ? base.GetVisualChild(index) : visuals[index - baseCount];
        }
    }
}
