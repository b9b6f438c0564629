using System;
using System.Collections.Generic;
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public abstract class BaseSpanTool
    {
        /// <summary>
        /// Registers the click handler only when a tool view is given; with a null view the tool
        /// never reacts to clicks, and the base isCheck reports false, so Apply would only take the
        /// remove path.
        /// </summary>
        public BaseSpanTool(BaseToolView toolView)
        {
            this.ToolView = toolView;
            if (ToolView != null)
            {
                ToolView.SetClickListener(new RichTextEventHandler(ToolViewCheckClickListner));
            }
        }


        /// <summary>
        /// Editor whose caret, document and visuals every operation uses; it stays null until
        /// SetRichTextBox is called, the click handler does nothing while it is null, and Apply and
        /// the style methods expect it to be set.
        /// </summary>
        protected TextRichEditer RichText;
        /// <summary>
        /// Holds the checked state that decides between applying and removing, and the values that
        /// some subclasses read back.
        /// </summary>
        protected BaseToolView ToolView;

        public void SetRichTextBox(TextRichEditer richText)
        {
            this.RichText = richText;
        }

        /// <summary>
        /// Returns true when the span already carries this tool's attribute; both directions use it
        /// to skip spans that need no change.
        /// </summary>
        protected abstract bool checkStyle(TextEditerControl.Document.BaseSpan span);
        /// <summary>
        /// Sets the attribute on a span and returns it; the callers pass only clones, so the
        /// original span is replaced in the line rather than edited.
        /// </summary>
        protected abstract TextEditerControl.Document.BaseSpan AddProperty(TextEditerControl.Document.BaseSpan span);
        protected abstract TextEditerControl.Document.BaseSpan RemoveProperty(TextEditerControl.Document.BaseSpan span);

        /// <summary>
        /// Handles a tool click. With a selection, it styles that range. Without one, it acts only
        /// on a fully empty document with the caret at 0,0, so a bare caret inside text leaves the
        /// document untouched.
        /// </summary>
        protected virtual void ToolViewCheckClickListner()
        {
            if (this.RichText != null)
            {
                if (this.RichText.caret.Selection != null)
                {
                    TextEditerControl.Selection selection = this.RichText.caret.Selection;
                    // A selection made backwards is sorted so Start comes before End, which
                    // Apply's per-line loop and offset cuts rely on.
                    selection = TextEditerControl.Selection.SortPostion(selection);
                    Apply(selection.Start, selection.End);
                    // Apply has already changed the spans and line layout, so the document is
                    // re-measured before the caret position is assigned again and the view is
                    // redrawn.
                    this.RichText.Document.MeasureOverride();
                    this.RichText.caret.Position = this.RichText.caret.Position;
                    this.RichText.InvalidateAllVisual();
                }
                else
                {
                    // Empty document case: the zero-length range 0..0 reaches the branch in
                    // ApplyFontStyle or RemoveFontStyle that restyles the empty span itself, since
                    // there is no text to cut.
                    if (RichText.caret.Position.Line == 0 && RichText.caret.Position.Offset == 0 && RichText.Document.IsEmpty())
                    {
                        TextEditerControl.Document.TextViewPosition start = new TextEditerControl.Document.TextViewPosition(0, 0);
                        TextEditerControl.Document.TextViewPosition end = new TextEditerControl.Document.TextViewPosition(0, 0);
                        Apply(start, end);
                        this.RichText.Document.MeasureOverride();
                        this.RichText.caret.Position = start;
                        this.RichText.InvalidateAllVisual();
                    }
                }
            }
           
        }

        public virtual void Apply(TextEditerControl.Document.TextViewPosition start, TextEditerControl.Document.TextViewPosition end)
        {
            if (start.Line == end.Line)
            {
                TextEditerControl.Document.DocumentlLine line = RichText.Document.GetLine(start);
                if (line != null)
                {
                    if (isCheck())
                    {
                        ApplyFontStyle(line, start.Offset, end.Offset);
                    }
                    else
                    {
                        RemoveFontStyle(line, start.Offset, end.Offset);
                    }
                }
            }
            else
            {
                // Line numbers index this list directly, so start.Line and end.Line must both
                // exist in the document.
                List<TextEditerControl.Document.DocumentlLine> documentLines = RichText.Document.GetLines();
                for (int i = start.Line; i <= end.Line; i++)
                {
                    TextEditerControl.Document.DocumentlLine line = documentLines[i];
                    // The line's length bounds the first and middle lines, so the whole rest of
                    // each of those lines is covered.
                    int lineCount = line.Length();
                    if (i == start.Line)
                    {
                        if (isCheck())
                        {
                            ApplyFontStyle(line, start.Offset, lineCount);
                        }
                        else
                        {
                            RemoveFontStyle(line, start.Offset, lineCount);
                        }
                    }
                    else if (i == end.Line)
                    {
                        if (isCheck())
                        {
                            ApplyFontStyle(line, 0, end.Offset);
                        }
                        else
                        {
                            RemoveFontStyle(line, 0, end.Offset);
                        }
                    }
                    else
                    {
                        if (isCheck())
                        {
                            ApplyFontStyle(line, 0, lineCount);
                        }
                        else
                        {
                            RemoveFontStyle(line, 0, lineCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the attribute to the text between start and end (end exclusive) on one line by
        /// replacing spans with clones. If neither offset falls in a span (the line has no spans,
        /// or start is past its length), the method returns before BuildLine and nothing changes.
        /// </summary>
        public virtual void ApplyFontStyle(TextEditerControl.Document.DocumentlLine line, int start, int end)
        {
            int startSpanOffset;
            int endSpanOffset;
            int startIndex = FindSpan(line, start, out startSpanOffset);
            int endIndex = FindSpan(line, end, out endSpanOffset);
            if (startIndex == endIndex && endIndex == -1)
            {
                return;
            }
            // When the range lies inside one span, an already styled span is left alone. Otherwise
            // the span is cut into an unchanged head, a styled middle and an unchanged tail. For
            // span "Hello" with offsets 1..3 the result is "H", styled "el", "lo". With offsets
            // 2..2 it becomes "He" and "llo", both unstyled, because the empty middle is dropped.
            if (startIndex == endIndex)
            {
                TextEditerControl.Document.BaseSpan span = line.Spans[startIndex];
                if(checkStyle(span))
                {
                    return;
                }
                List<TextEditerControl.Document.BaseSpan> spans = new List<TextEditerControl.Document.BaseSpan>();

                if (startSpanOffset > 0)
                {
                    // Each piece is a clone, so it keeps every other attribute of the original
                    // span.
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan.Text = span.Text.Substring(0, startSpanOffset);
                    spans.Add(newSpan);
                }
                if ((endSpanOffset - startSpanOffset) > 0)
                {
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan = AddProperty(newSpan);
                    newSpan.Text = span.Text.Substring(startSpanOffset, endSpanOffset - startSpanOffset);
                    spans.Add(newSpan);
                }
                if (endSpanOffset < span.Text.Length)
                {
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan.Text = span.Text.Substring(endSpanOffset, span.Text.Length - endSpanOffset);
                    spans.Add(newSpan);
                }
                // An empty span yields none of the three pieces, so it is replaced by a styled
                // empty clone; this is how the empty-document click styles the first span.
                if(spans.Count==0&&String.IsNullOrEmpty(span.Text))
                {
                    TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                    newSpan = AddProperty(newSpan);
                    spans.Add(newSpan);
                }
               
                if (spans.Count > 0)
                {
                    line.Spans.RemoveAt(startIndex);
                    line.Spans.InsertRange(startIndex, spans);
                }
            }
            else
            {
                // When the range covers several spans, they are copied out first, because
                // replacing one span with its pieces shifts the indexes of the spans after it.
                List<TextEditerControl.Document.BaseSpan> spans = new List<TextEditerControl.Document.BaseSpan>();
                for (int i = startIndex; i <= endIndex; i++)
                {
                    TextEditerControl.Document.BaseSpan span = line.Spans[i];
                    spans.Add(span);
                }

                for (int i = 0; i < spans.Count; i++)
                {
                    TextEditerControl.Document.BaseSpan span = spans[i];
                    // The span's current position is looked up again each time, since earlier
                    // replacements have moved it.
                    int resIndex = line.Spans.IndexOf(span);
                   
                  // Spans that already carry the attribute are kept as they are, including a first
                  // or last span the range only partly covers.
                  if(!checkStyle(span))
                    {
                        // First span: the head before startSpanOffset keeps its style and the rest
                        // is styled. If startSpanOffset equals the span length (FindSpan places a
                        // boundary offset in the earlier span), the span is replaced by an
                        // unchanged clone.
                        if (i == 0)
                        {
                            List<TextEditerControl.Document.BaseSpan> newSpans = new List<TextEditerControl.Document.BaseSpan>();
                            if (startSpanOffset > 0)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan.Text = span.Text.Substring(0, startSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (startSpanOffset < span.Text.Length)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan=AddProperty(newSpan);
                                newSpan.Text = span.Text.Substring(startSpanOffset, span.Text.Length - startSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (newSpans.Count > 0)
                            {
                                line.Spans.RemoveAt(resIndex);
                                line.Spans.InsertRange(resIndex, newSpans);
                            }
                        }
                        else if (i == spans.Count - 1)
                        {
                            List<TextEditerControl.Document.BaseSpan> newSpans = new List<TextEditerControl.Document.BaseSpan>();
                            if (endSpanOffset > 0)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan=AddProperty(newSpan);
                                newSpan.Text = span.Text.Substring(0, endSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (endSpanOffset < span.Text.Length)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan.Text = span.Text.Substring(endSpanOffset, span.Text.Length - endSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (newSpans.Count > 0)
                            {
                                line.Spans.RemoveAt(resIndex);
                                line.Spans.InsertRange(resIndex, newSpans); 
                            }
                        }
                        else
                        {
                            // A span lying wholly inside the range is styled whole.
                            TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                            newSpan=AddProperty(newSpan);
                            line.Spans.RemoveAt(resIndex);
                            line.Spans.Insert(resIndex, newSpan);
                        }
                    }
                }
            }
            // Re-lays out the line from its changed spans at the document's maximum width.
            line.BuildLine(line.Document.MAX_WIDTH); 
        }

        public void RemoveFontStyle(TextEditerControl.Document.DocumentlLine line, int start, int end)
        {
            int startSpanOffset;
            int endSpanOffset;
            int startIndex = FindSpan(line, start, out startSpanOffset);
            int endIndex = FindSpan(line, end, out endSpanOffset);
            if (startIndex == endIndex && endIndex == -1)
            {
                return;
            }
            if (startIndex == endIndex)
            {
               
                    TextEditerControl.Document.BaseSpan span = line.Spans[startIndex];
                    // A span without the attribute has nothing to clear, so the method returns and
                    // the line is neither changed nor rebuilt.
                    if (!checkStyle(span))
                    {
                        return;
                    }
                    List<TextEditerControl.Document.BaseSpan> spans = new List<TextEditerControl.Document.BaseSpan>();

                    if (startSpanOffset > 0)
                    {
                        TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                        newSpan.Text = span.Text.Substring(0, startSpanOffset);
                        spans.Add(newSpan);
                    }
                    if ((endSpanOffset - startSpanOffset) > 0)
                    {
                        TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                        newSpan = RemoveProperty(newSpan);
                        newSpan.Text = span.Text.Substring(startSpanOffset, endSpanOffset - startSpanOffset);
                        spans.Add(newSpan);
                    }
                    if (endSpanOffset < span.Text.Length)
                    {
                        TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                        newSpan.Text = span.Text.Substring(endSpanOffset, span.Text.Length - endSpanOffset);
                        spans.Add(newSpan);
                    }

                    // An empty span is replaced by a clone with the attribute cleared; the
                    // empty-document click takes this path when the tool is unchecked.
                    if (spans.Count == 0 && String.IsNullOrEmpty(span.Text))
                    {
                        TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                        newSpan = RemoveProperty(newSpan);
                        spans.Add(newSpan);
                    }
                    if (spans.Count > 0)
                    {
                        line.Spans.RemoveAt(startIndex);
                        line.Spans.InsertRange(startIndex, spans);
                    }
                
            }
            else
            {
                // As in ApplyFontStyle, the spans are copied out first, so that the index shifts
                // from inserted pieces neither skip nor repeat a span.
                List<TextEditerControl.Document.BaseSpan> spans = new List<TextEditerControl.Document.BaseSpan>();
                for (int i = startIndex; i <= endIndex; i++)
                {
                    TextEditerControl.Document.BaseSpan span = line.Spans[i];
                    spans.Add(span);
                }

                for (int i = 0; i < spans.Count; i++)
                {
                    TextEditerControl.Document.BaseSpan span = spans[i];
                    // Only spans holding the attribute are split; the others in the range stay as
                    // they are.
                    if (checkStyle(span))
                    {
                        int resIndex=line.Spans.IndexOf(span);
                        if (i == 0)
                        {
                            List<TextEditerControl.Document.BaseSpan> newSpans = new List<TextEditerControl.Document.BaseSpan>();
                            if (startSpanOffset > 0)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan.Text = span.Text.Substring(0, startSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (startSpanOffset < span.Text.Length)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan = RemoveProperty(newSpan);
                                newSpan.Text = span.Text.Substring(startSpanOffset, span.Text.Length - startSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (newSpans.Count > 0)
                            {
                                line.Spans.RemoveAt(resIndex);
                                line.Spans.InsertRange(resIndex, newSpans);
                            }
                        }
                        else if (i == spans.Count - 1)
                        {
                            List<TextEditerControl.Document.BaseSpan> newSpans = new List<TextEditerControl.Document.BaseSpan>();
                            if (endSpanOffset > 0)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan=RemoveProperty(newSpan);
                                newSpan.Text = span.Text.Substring(0, endSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (endSpanOffset < span.Text.Length)
                            {
                                TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                                newSpan.Text = span.Text.Substring(endSpanOffset, span.Text.Length - endSpanOffset);
                                newSpans.Add(newSpan);
                            }
                            if (newSpans.Count > 0)
                            {
                                line.Spans.RemoveAt(resIndex);
                                line.Spans.InsertRange(resIndex, newSpans);
                            }
                        }
                        else
                        {
                            TextEditerControl.Document.BaseSpan newSpan = (TextEditerControl.Document.BaseSpan)span.Clone();
                            newSpan=RemoveProperty(newSpan);
                            line.Spans.RemoveAt(resIndex);
                            line.Spans.Insert(resIndex, newSpan);
                        }
                    }
                }
            }
            // In the multi-span path the line is rebuilt even when no span in the range held the
            // attribute.
            line.BuildLine(line.Document.MAX_WIDTH);
        }

        /// <summary>
        /// Maps a line offset to the span that contains it. It walks the spans, subtracting each
        /// span's length until the remaining offset fits, then returns that span's index with the
        /// remainder in spanOffset. A boundary offset goes to the earlier span: with spans "ab" and
        /// "cd", offset 2 gives index 0 and spanOffset 2, and offset 3 gives index 1 and spanOffset
        /// 1. Past the end of the line it returns -1, with spanOffset holding the leftover amount.
        /// </summary>
        protected int FindSpan(TextEditerControl.Document.DocumentlLine line, int offset, out int spanOffset)
        {
            int resIndex = -1;
            for (int i = 0; i < line.Spans.Count; i++)
            {
                TextEditerControl.Document.BaseSpan span = line.Spans[i];
                if (offset <= span.Text.Length)
                {
                    resIndex = i;
                    break;
                }
                else
                {
                    offset = offset - span.Text.Length;
                }
            }
            spanOffset = offset;
            return resIndex;
        }

        /// <summary>
        /// The tool view's checked state decides apply (true) or remove (false), and with no tool
        /// view the result is false. Subclasses that only ever set a value override this to return
        /// true.
        /// </summary>
        public virtual bool isCheck()
        {
            return this.ToolView != null && ToolView.IsToolCheck();
        }

        /// <summary>
        /// Does nothing when there is no tool view.
        /// </summary>
        public void setCheck(bool isCheck)
        {
            if (this.ToolView != null)
            {
                ToolView.ToolCheck(isCheck);
            }
        }
    }
}
