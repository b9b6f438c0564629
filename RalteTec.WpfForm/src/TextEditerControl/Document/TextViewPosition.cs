namespace TextEditerControl.Document
{
    /// <summary>
    /// A place in the rich-text document: the line and the character offset in that line.
    /// (-1, -1) stands for "no place".
    /// </summary>
    public class TextViewPosition
    {
        public TextViewPosition(int line, int offset)
        {
            Line = line;
            Offset = offset;
        }

        public int Line { get; set; }

        public int Offset { get; set; }

        public override bool Equals(object obj)
        {
            return obj is TextViewPosition other && other.Line == Line && other.Offset == Offset;
        }

        public override int GetHashCode()
        {
            return Line * 31 + Offset;
        }
    }
}
