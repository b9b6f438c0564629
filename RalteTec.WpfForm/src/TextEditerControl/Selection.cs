using TextEditerControl.Document;

namespace TextEditerControl
{
    /// <summary>
    /// A selected range of the document, from where the selection started to where it ends (in
    /// either order).
    /// </summary>
    public class Selection
    {
        public Selection(TextViewPosition start, TextViewPosition end)
        {
            Start = start;
            End = end;
        }

        public TextViewPosition Start { get; set; }

        public TextViewPosition End { get; set; }

        /// <summary>
        /// The same range with Start before End.
        /// </summary>
        public static Selection SortPostion(Selection selection)
        {
            TextViewPosition start = selection.Start;
            TextViewPosition end = selection.End;
            bool startFirst = start.Line < end.Line || (start.Line == end.Line && start.Offset <= end.Offset);
            return startFirst ? new Selection(start, end) : new Selection(end, start);
        }
    }
}
