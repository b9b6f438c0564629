using System.Windows;
using System.Windows.Media;
using TextEditerControl.Document;

namespace TextEditerControl
{
    /// <summary>
    /// Draws the selection of the editor behind its text.
    /// </summary>
    public class SelectionLayer : FrameworkElement
    {
        private static readonly Brush SelectionBrush = new SolidColorBrush(Color.FromArgb(0x66, 0x33, 0x99, 0xFF));
        private readonly TextEditor editor;

        public SelectionLayer(TextEditor editor)
        {
            this.editor = editor;
            // Hit testing is off, so clicks reach the editor itself instead of this layer.
            IsHitTestVisible = false;
        }

        public void SetScale(float scale)
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Selection selection = editor.caret?.Selection;
            if (selection == null)
            {
                return;
            }
            selection = Selection.SortPostion(selection);
            var lines = editor.Document.GetLines();
            // The i < lines.Count bound stops a selection that ends past the last line from
            // indexing beyond the document.
            for (int i = selection.Start.Line; i <= selection.End.Line && i < lines.Count; i++)
            {
                DocumentlLine line = lines[i];
                double from = line.GetX(i == selection.Start.Line ? selection.Start.Offset : 0);
                double to = line.GetX(i == selection.End.Line ? selection.End.Offset : line.Length());
                // Every selected line except the last gets 4 extra units, so the line break shows
                // as selected, even on an empty line.
                if (i != selection.End.Line)
                {
                    to += 4;
                }
                // The width is never negative. The rectangle is shifted by TextMargin, the same
                // margin TextLayer draws the text with.
                drawingContext.DrawRectangle(SelectionBrush, null,
                    new Rect(from + TextEditor.TextMargin, line.Top + TextEditor.TextMargin, System.Math.Max(0, to - from), line.Height));
            }
        }
    }
}
