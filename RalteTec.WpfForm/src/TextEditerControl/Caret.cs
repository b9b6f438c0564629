/*
 * Tracks the editor's caret position and current selection, and draws them through two layers that
 * it inserts into the TextEditor. insertSelectionLayer and insertCaretLayer must run first:
 * SetScale, the Selection setter, ClearSelection and updateSelectionLayer all dereference those
 * layers without a null check. Setting Position or Selection raises SelectionChangedEvent. Show
 * defers the drawing to the dispatcher, so repeated calls before it runs collapse into one
 * ShowInternal. ShowInternal also moves a native Win32 caret and the IME composition window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TextEditerControl.Document;
using System.Windows.Threading;
namespace TextEditerControl
{
    public class Caret
    {
        TextEditor textView;
        CaretLayer caretAdorner;
        SelectionLayer selectionLayer;
        Selection selection;
        TextEditerControl.Document.TextViewPosition position;

        /// <summary>
        /// True between Show and Hide; ShowInternal draws nothing while it is false.
        /// </summary>
        bool visible;
        /// <summary>
        /// Set while a ShowInternal call is queued, so further Show calls do not queue another.
        /// </summary>
        bool showScheduled;

        /// <summary>
        /// Whether a native caret currently exists; Hide clears it so the next ShowInternal creates
        /// a new one.
        /// </summary>
        bool hasWin32Caret;
        public TextEditerControl.Document.TextViewPosition Position
        {
            get
            {
                return position;
            }
            set
            {
                // Raises the event only when an earlier position exists, the new one differs, and
                // neither coordinate is -1. The (-1,-1) position set by SetHtml therefore raises
                // nothing. Start and end are the same position, which reports an empty selection
                // at the caret.
                if (position != null && !position.Equals(value) && value.Line!=-1&&value.Offset!=-1)
                {
                    OnSelectionChanged(value, value);
                }
                position = value;
                // A hidden caret stays hidden; only a visible one is redrawn at the new spot.
                if (visible)
                {
                    Show();
                }
            }
        }

        public Selection Selection
        {
            get
            {
                return selection;
            }
            set
            {
                // The event gets the ordered endpoints, but the field keeps the value as passed,
                // so readers of Selection may see End before Start and must sort again.
                var newvalue = Selection.SortPostion(value);
                OnSelectionChanged(newvalue.Start, newvalue.End);
                selection = value;
                selectionLayer.InvalidateVisual();
            }
        }

        public Caret(TextEditor textEditor)
        {
            this.textView = textEditor;
        }

        public void SetScale(float scale)
        {
            caretAdorner.SetScale(scale);
            selectionLayer.SetScale(scale);
        }

        public void insertSelectionLayer()
        {
            this.selectionLayer = new SelectionLayer(textView);
            textView.InsertLayer(selectionLayer);
        }

        public void insertCaretLayer()
        {
            this.caretAdorner = new CaretLayer();
            textView.InsertLayer(caretAdorner);
        }

        public void ClearSelection()
        {
            this.selection = null;
            selectionLayer.InvalidateVisual();
        }

        public bool ShowSelection()
        {
            return this.selection != null;
        }
        public event TextChangeHander SelectionChangedEvent;
        private void OnSelectionChanged(TextViewPosition start,TextViewPosition end)
        {
            if (SelectionChangedEvent != null&&start!=null&&end!=null)
            {
                SelectionChangedEvent(start, end);
            }
        }

        public void updateSelectionLayer()
        {
            selectionLayer.InvalidateVisual();
        }
        public void Show()
        {
            visible = true;
            if (!showScheduled)
            {
                showScheduled = true;
                // At Normal priority the drawing runs after the current work, so several position
                // changes in one pass redraw only once.
                textView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(ShowInternal));
            }
        }

        void ShowInternal()
        {
            // Cleared before the checks so that a Show made during or after this call can queue
            // again.
            showScheduled = false;
            // A Hide that ran between Show and this dispatch cancels the drawing.
            if (!visible)
                return;
            // No need to handle ObjectDisposedException here:
            // Since this code is directly invoked by the dispatcher, the Dispatcher will
            // automatically stop processing when the control is disposed.
            if (caretAdorner != null && textView!=null)
            {
                DocumentlLine line = textView.Document.GetLine(position);
                // If the document has no line for the position, the drawn caret is hidden instead
                // of placed.
                if (line!=null)
                {
                    var location = line.CalcCaretRectangle(position);
                    // Create Win32 caret so that Windows knows where our managed caret is.
                    // This is necessary for the on-screen keyboard to appear on Tablet PCs
                    // - and also allows us to use the accessibility features of Windows.
                    // We recreate the native caret every time because it might have been
                    // destroyed by VirtualizingStackPanel clearing its visual tree.
                    if (!hasWin32Caret)
                        hasWin32Caret = Win32.CreateCaret(textView, location.Size);
                    if (hasWin32Caret)
                        Win32.SetCaretPosition(textView, location.Location);
                    caretAdorner.Show(location);
                    // Keeps the IME composition window next to the caret's new rectangle.
                    textView.ime.UpdateCompositionWindow();
                }
                else
                {
                    caretAdorner.Hide();
                }
            }
        }

        public void Hide()
        {
            visible = false;
            // The native caret is destroyed and the flag reset, so showing again recreates it at
            // the current size.
            if (hasWin32Caret)
            {
                Win32.DestroyCaret();
                hasWin32Caret = false;
            }
            if (caretAdorner != null)
            {
                caretAdorner.Hide();
            }
        }
    }
}
