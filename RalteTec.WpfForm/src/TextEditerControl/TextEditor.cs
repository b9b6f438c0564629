using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TextEditerControl.Document;

namespace TextEditerControl
{
    /// <summary>
    /// The in-canvas rich-text editor: a document of styled spans drawn line by line, with a
    /// caret, a selection, typing, the editing keys, the mouse and the clipboard. Input is only
    /// taken between Attach and Detach. Sub-classes decide how pasted data and typed text are
    /// styled (OnPaste, GetInputDefaultSpan).
    /// </summary>
    public class TextEditor : Control
    {
        /// <summary>
        /// Marks HTML on the clipboard as this program's rich text.
        /// </summary>
        public const string RalteTecHtml = HtmlPars.RalteTecHtml;

        /// <summary>
        /// Space between the editor's edge and its text.
        /// </summary>
        public static float TextMargin = 4;

        /// <summary>
        /// Layers are visual children in insertion order, so later layers draw on top of earlier
        /// ones.
        /// </summary>
        private readonly List<UIElement> layers = new List<UIElement>();
        private readonly TextLayer textLayer;
        private bool attached;
        private TextViewPosition selectionAnchor;

        public Caret caret;
        public ImeSupport ime;

        public event TextChangeHander DocumentChangleEvent;
        public event TextChangeHander SelectionChangedEvent;

        public TextEditor()
        {
            Focusable = true;
            FocusVisualStyle = null;
            Cursor = Cursors.IBeam;
            Background = Brushes.Transparent;
            Document = new TextDocument(this);
            textLayer = new TextLayer(this);
            caret = new Caret(this);
            // Order matters: the selection layer goes in first (behind), then the text, then the
            // caret on top.
            caret.insertSelectionLayer();
            InsertLayer(textLayer);
            caret.insertCaretLayer();
            caret.SelectionChangedEvent += (start, end) => SelectionChangedEvent?.Invoke(start, end);
            caret.Position = new TextViewPosition(0, 0);
            ime = new ImeSupport(this);
            Document.BuildLine();
        }

        public TextDocument Document { get; }

        public bool IsNodeText { get; set; }

        public void InsertLayer(UIElement layer)
        {
            layers.Add(layer);
            AddVisualChild(layer);
            InvalidateMeasure();
        }

        public void Attach()
        {
            attached = true;
            InvalidateAllVisual();
        }

        public void Detach()
        {
            attached = false;
            // Dropping the anchor ends any mouse drag that was in progress when input was taken
            // away.
            selectionAnchor = null;
        }

        public void SetScale(float scale)
        {
            // The scale is a layout transform, so the space the editor takes in its parent grows
            // with it.
            LayoutTransform = new ScaleTransform(scale, scale);
            caret.SetScale(scale);
        }

        public void SelectAll()
        {
            TextViewPosition end = Document.EndPosition();
            caret.Position = end;
            // The selection's Start is the document start, so a following Shift move keeps (0, 0)
            // fixed and moves the end.
            caret.Selection = new Selection(new TextViewPosition(0, 0), end);
        }

        public void InvalidateAllVisual()
        {
            InvalidateMeasure();
            textLayer.InvalidateVisual();
            caret.updateSelectionLayer();
            // The caret is only shown while input is taken.
            if (attached)
            {
                caret.Show();
            }
        }

        public virtual void OnPaste(IDataObject dataObject)
        {
            // The base behaviour pastes plain Unicode text only.
            string text = dataObject.GetData(DataFormats.UnicodeText) as string;
            if (!string.IsNullOrEmpty(text))
            {
                InsertText(text);
            }
        }

        public virtual BaseSpan GetInputDefaultSpan()
        {
            return new BaseSpan();
        }

        internal void OnDocumentChanged(TextViewPosition start, TextViewPosition end)
        {
            // The caret moves to the end of the changed range before listeners are told, so they
            // already see the new caret position.
            caret.Position = end;
            DocumentChangleEvent?.Invoke(start, end);
            InvalidateAllVisual();
        }

        protected override int VisualChildrenCount => layers.Count;

        protected override Visual GetVisualChild(int index) => layers[index];

        protected override Size MeasureOverride(Size constraint)
        {
            // Text plus the margin on both sides, and 2 extra units of width. Example: a 100 x 20
            // document measures 110 x 28.
            var size = new Size(Document.Width + 2 * TextMargin + 2, Document.Height + 2 * TextMargin);
            foreach (UIElement layer in layers)
            {
                layer.Measure(size);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement layer in layers)
            {
                // Every layer fills the whole editor, so all layers share one coordinate space.
                layer.Arrange(new Rect(arrangeSize));
            }
            return arrangeSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // A transparent background makes the whole editor take the mouse.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            if (!attached || e.Handled || string.IsNullOrEmpty(e.Text))
            {
                return;
            }
            // Enter arrives as "\r". It is stored as "\n" so the document sees a single line-break
            // character.
            string text = e.Text == "\r" ? "\n" : e.Text;
            // Other control characters are dropped here. The editing keys are handled in OnKeyDown
            // instead.
            if (text != "\n" && text.All(char.IsControl))
            {
                return;
            }
            InsertText(text);
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!attached || e.Handled)
            {
                return;
            }
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            // Marked handled up front. The default case clears the flag, so keys not listed still
            // reach other handlers.
            e.Handled = true;
            switch (e.Key)
            {
                case Key.Left: MoveCaret(CaretMovementType.CharLeft, shift); break;
                case Key.Right: MoveCaret(CaretMovementType.CharRight, shift); break;
                case Key.Up: MoveCaret(CaretMovementType.LineUp, shift); break;
                case Key.Down: MoveCaret(CaretMovementType.LineDown, shift); break;
                case Key.Home: MoveCaret(control ? CaretMovementType.DocumentStart : CaretMovementType.LineStart, shift); break;
                case Key.End: MoveCaret(control ? CaretMovementType.DocumentEnd : CaretMovementType.LineEnd, shift); break;
                case Key.Back: DeleteAt(CaretMovementType.Backspace); break;
                case Key.Delete: DeleteAt(CaretMovementType.CharRight); break;
                case Key.A when control: SelectAll(); break;
                case Key.C when control: Copy(); break;
                // Cut is Copy followed by removing the selection. With nothing selected, both do
                // nothing.
                case Key.X when control: Copy(); DeleteSelection(); break;
                case Key.V when control: OnPaste(Clipboard.GetDataObject()); break;
                default: e.Handled = false; break;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!attached)
            {
                return;
            }
            Focus();
            // A click drops any selection and makes the clicked place the drag anchor.
            TextViewPosition position = HitTest(e.GetPosition(this));
            caret.ClearSelection();
            selectionAnchor = position;
            caret.Position = position;
            // Capturing the mouse keeps the drag updating outside the editor until the button is
            // released.
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (attached && IsMouseCaptured && selectionAnchor != null)
            {
                TextViewPosition position = HitTest(e.GetPosition(this));
                caret.Position = position;
                // A selection is set only once the pointer leaves the anchor, so a plain click
                // selects nothing.
                if (!position.Equals(selectionAnchor))
                {
                    caret.Selection = new Selection(selectionAnchor, position);
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // The caret is hidden on any focus loss, but shown again on focus only while attached.
            caret.Hide();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (attached)
            {
                caret.Show();
            }
        }

        private void InsertText(string text)
        {
            if (caret.Selection != null)
            {
                // The range is sorted and kept before ClearSelection drops the selection it came
                // from.
                Selection selection = Selection.SortPostion(caret.Selection);
                caret.ClearSelection();
                Document.ReplaceSelectionWithText(selection.Start, selection.End, text);
            }
            else
            {
                Document.Insert(caret.Position, text);
            }
        }

        private bool DeleteSelection()
        {
            if (caret.Selection == null)
            {
                return false;
            }
            Selection selection = Selection.SortPostion(caret.Selection);
            caret.ClearSelection();
            Document.Remove(selection.Start, selection.End);
            return true;
        }

        private void DeleteAt(CaretMovementType direction)
        {
            if (DeleteSelection())
            {
                return;
            }
            // Backspace takes the character before the caret and Delete the one after. At a line
            // end the range spans the line break. At either end of the document Move returns the
            // same position and nothing is removed.
            TextViewPosition other = Move(caret.Position, direction == CaretMovementType.Backspace ? CaretMovementType.CharLeft : CaretMovementType.CharRight);
            if (!other.Equals(caret.Position))
            {
                Document.Remove(caret.Position, other);
            }
        }

        private void Copy()
        {
            if (caret.Selection == null)
            {
                return;
            }
            Selection selection = Selection.SortPostion(caret.Selection);
            List<List<BaseSpan>> content = Document.GetSelectionText(selection.Start, selection.End);
            var data = new DataObject();
            // Lines are joined with Environment.NewLine. Example: lines "ab" and "c" give "ab", a
            // line break, then "c".
            data.SetData(DataFormats.UnicodeText, string.Join(Environment.NewLine, content.Select(line => string.Concat(line.Select(span => span.Text)))));
            // The HTML copy carries the styles and is prefixed with RalteTecHtml so a paste can
            // tell it is this program's rich text.
            data.SetData(DataFormats.Html, RalteTecHtml + HtmlPars.ToHtml(content));
            // true keeps the data on the clipboard after the program exits.
            Clipboard.SetDataObject(data, true);
        }

        private void MoveCaret(CaretMovementType direction, bool extendSelection)
        {
            TextViewPosition from = caret.Position;
            TextViewPosition to = Move(from, direction);
            if (extendSelection)
            {
                // The anchor is the existing selection's unsorted Start, which is its fixed end,
                // or the caret before the move when nothing is selected. Moving back onto the
                // anchor clears the selection.
                TextViewPosition anchor = caret.Selection != null ? caret.Selection.Start : from;
                caret.Position = to;
                if (to.Equals(anchor))
                {
                    caret.ClearSelection();
                }
                else
                {
                    caret.Selection = new Selection(anchor, to);
                }
            }
            else
            {
                caret.ClearSelection();
                caret.Position = to;
            }
        }

        private TextViewPosition Move(TextViewPosition position, CaretMovementType direction)
        {
            List<DocumentlLine> lines = Document.GetLines();
            int line = position.Line;
            int offset = position.Offset;
            switch (direction)
            {
                case CaretMovementType.CharLeft:
                    // At a line start CharLeft wraps to the end of the previous line, and
                    // CharRight mirrors this. At the document ends the position stays the same.
                    if (offset > 0) offset--;
                    else if (line > 0) { line--; offset = lines[line].Length(); }
                    break;
                case CaretMovementType.CharRight:
                    if (offset < lines[line].Length()) offset++;
                    else if (line < lines.Count - 1) { line++; offset = 0; }
                    break;
                case CaretMovementType.LineUp:
                case CaretMovementType.LineDown:
                    int target = direction == CaretMovementType.LineUp ? line - 1 : line + 1;
                    if (target >= 0 && target < lines.Count)
                    {
                        // Vertical moves keep the pixel x rather than the offset, so the caret
                        // lands under the same place on lines of different length. On the first or
                        // last line nothing changes.
                        offset = lines[target].GetOffset(lines[line].GetX(offset));
                        line = target;
                    }
                    break;
                case CaretMovementType.LineStart: offset = 0; break;
                case CaretMovementType.LineEnd: offset = lines[line].Length(); break;
                case CaretMovementType.DocumentStart: line = 0; offset = 0; break;
                case CaretMovementType.DocumentEnd: return Document.EndPosition();
            }
            return new TextViewPosition(line, offset);
        }

        private TextViewPosition HitTest(Point point)
        {
            List<DocumentlLine> lines = Document.GetLines();
            double y = point.Y - TextMargin;
            int index = lines.FindIndex(line => y < line.Top + line.Height);
            if (index < 0)
            {
                index = lines.Count - 1;
            }
            // TextMargin is removed from both coordinates to match where the lines are drawn.
            return new TextViewPosition(index, lines[index].GetOffset(point.X - TextMargin));
        }

        /// <summary>
        /// Draws the document's lines.
        /// </summary>
        private class TextLayer : FrameworkElement
        {
            private readonly TextEditor editor;

            public TextLayer(TextEditor editor)
            {
                this.editor = editor;
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                foreach (DocumentlLine line in editor.Document.GetLines())
                {
                    // HitTest and SelectionLayer use this same TextMargin offset.
                    line.Draw(drawingContext, new Point(TextMargin, TextMargin));
                }
            }
        }
    }
}
