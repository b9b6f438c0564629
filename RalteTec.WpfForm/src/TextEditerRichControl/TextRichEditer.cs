/*
 * Extends TextEditor with formatted spans. Document and selection changes are forwarded to an
 * optional SpanToolManager, and HTML is the format for loading, saving and pasting. The
 * OnTextChange flag gates the forwarding of document changes. Bulk inserts of parsed spans switch
 * it off, so those spans are not passed to toolManager.Apply. In single-line mode, pasted lines
 * are merged into one and line breaks are removed from plain text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TextEditerControl;
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public class TextRichEditer : TextEditerControl.TextEditor
    {
        public bool IsSingleLine { get; set; }//单行模式；
        /// <summary>
        /// While false, TextChangeListener skips toolManager.Apply; toggled by
        /// AddTextChangeLisenter and RemoveTextChangeLisenter.
        /// </summary>
        private bool OnTextChange;
        public float TransX { get; set; }
        public float TransY { get; set; }

        public TextRichEditer()
        {
            OnTextChange = true;
            DocumentChangleEvent += TextChangeListener;
            SelectionChangedEvent += OnSelectionChanged;
        }

        public SpanToolManager toolManager { get; set; }

        private void TextChangeListener(TextViewPosition start, TextViewPosition end)
        {
            // Both the flag and an assigned toolManager are needed; with no toolManager, changes
            // are ignored.
            if (OnTextChange && toolManager != null)
            {
                toolManager.Apply(start, end);
            }
        }

        private void OnSelectionChanged(TextViewPosition start, TextViewPosition end)
        {
            if (toolManager != null)
            {
                toolManager.OnSelectionChanged(start, end);
            }
        }

        /// <summary>
        /// 改变文本编辑控件的可见性；
        /// </summary>
        /// <param name="visibility"></param>
        public void SetVisibility(Visibility visibility)
        {
            this.Visibility = visibility;
            // Only Collapsed detaches and drops caret and selection; Hidden takes the else branch
            // and focuses and attaches like Visible.
            if (visibility == Visibility.Collapsed)
            {
                Detach();
                caret.Hide();
                caret.ClearSelection();
            }
            else
            {
                this.Focus();
                Attach();
            }
        }

        public void AddTextChangeLisenter()
        {
            OnTextChange = true;
        }

        public void RemoveTextChangeLisenter()
        {
            OnTextChange = false;
        }

        public override void OnPaste(IDataObject dataObject)
        {
            // Both clipboard formats are read; a missing format yields null or empty, and the
            // checks below handle either.
            string str = (string)dataObject.GetData(DataFormats.UnicodeText);
            string html = (string)dataObject.GetData(DataFormats.Html);
            if (string.IsNullOrEmpty(html) && string.IsNullOrEmpty(str))
            {
                return;
            }
            if (!string.IsNullOrEmpty(str))
            {
                // Whitespace around the text is removed, so a whitespace-only string becomes
                // empty.
                str = str.TrimStart().TrimEnd();
            }
            // Only HTML that starts with RalteTecHtml counts as the program's own formatted text.
            // Other HTML is discarded, so the plain text is used instead.
            if (!string.IsNullOrEmpty(html) && !html.StartsWith(RalteTecHtml))
            {
                html = "";
            }
            if (string.IsNullOrEmpty(html) && str == null)
            {
                return;
            }

            // Without a selection the content is inserted at the caret; with one it replaces the
            // selected range.
            if (caret.Selection == null)
            {
                if (!string.IsNullOrEmpty(html))
                {
                    // If parsing yields no lines, control falls through to the plain-text insert
                    // below.
                    List<List<BaseSpan>> res = HtmlPars.ParseHtml(html);
                    if (res.Count > 0)
                    {
                        RemoveTextChangeLisenter();
                        // Example: three parsed lines of two spans each become one line of six
                        // spans, in their original order.
                        if (IsSingleLine)
                        {
                            //在单行存储时做的特殊处理；
                            List<BaseSpan> list = new List<BaseSpan>();
                            foreach (var item in res)
                            {
                                foreach (var span in item)
                                {
                                    list.Add(span);
                                }
                            }
                            res.Clear();
                            res.Add(list);
                        }
                        Document.Insert(caret.Position, res);
                        // Re-enabled right after the insert so later typing reaches toolManager
                        // again. Plain-text inserts below never disable it.
                        AddTextChangeLisenter();
                        return;
                    }
                }
                //如果html为空；

                if (IsSingleLine) {
                    //单行时需要进行格式化处理，包括去除最末尾的换行符；
                    string formatStr = str.Replace("\r", "").Replace("\n", "");
                    Document.Insert(caret.Position, formatStr);
                    return;
                }
                else
                {
                    Document.Insert(caret.Position, str);
                    return;
                }
            }
            else
            {
                // Sorted because caret.Selection may hold End before Start; the selection is
                // cleared before the replace.
                Selection selection = Selection.SortPostion(caret.Selection);
                caret.ClearSelection();
                if (!string.IsNullOrEmpty(html))
                {
                    List<List<BaseSpan>> res = HtmlPars.ParseHtml(html);
                    if (res.Count > 0)
                    {
                        RemoveTextChangeLisenter();
                        if (IsSingleLine)
                        {
                            //在单行存储时做的特殊处理；
                            List<BaseSpan> list = new List<BaseSpan>();
                            foreach (var item in res)
                            {
                                foreach (var span in item)
                                {
                                    list.Add(span);
                                }
                            }
                            res.Clear();
                            res.Add(list);
                        }
                        Document.ReplaceSelectionWithText(selection.Start,selection.End,res);
                        AddTextChangeLisenter();
                        return;
                    }
                }
                //如果html为空；
                if (IsSingleLine)
                {
                    //单行时需要进行格式化处理；
                    string formatStr = str.Replace("\r", "").Replace("\n", "");
                    Document.ReplaceSelectionWithText(selection.Start, selection.End, formatStr);
                    return;
                }
                else
                {
                    Document.ReplaceSelectionWithText(selection.Start, selection.End, str);
                    return;
                }
            }
        }

        public override BaseSpan GetInputDefaultSpan()
        {
            // Without a toolManager, typed text uses a plain BaseSpan.
            if (toolManager != null)
            {
                return toolManager.GetInputDefaultSpan();
            }
            return new BaseSpan();
        }

        public void SetHtml(String html)
        {
            // (-1,-1) is excluded by the Position setter from raising SelectionChangedEvent, so
            // resetting the caret here does not reach toolManager.
            var newPosition = new TextViewPosition(-1, -1);
            caret.Position = newPosition;
            caret.Show();
            RemoveTextChangeLisenter();
            // The document is cleared and refilled from (0,0) while the listener is off, so the
            // loaded spans are not re-styled by toolManager.Apply.
            Document.Clear();
            List<List<BaseSpan>> list = HtmlPars.ParseHtml(html);
            TextViewPosition position = new TextViewPosition(0, 0);
            Document.Insert(position, list);
            AddTextChangeLisenter();
        }

        public String GetHtml()
        {
            // Builds one inner list per document line from that line's Spans, in line order. This
            // is the same shape SetHtml gets from HtmlPars.ParseHtml.
            List<List<BaseSpan>> list = new List<List<BaseSpan>>();
            List<DocumentlLine> lines = Document.GetLines();
            foreach (var line in lines)
            {
                list.Add(line.Spans);
            }
            return HtmlPars.ToHtml(list);
        }
    }
}
