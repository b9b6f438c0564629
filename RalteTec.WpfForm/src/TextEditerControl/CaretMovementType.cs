/*
 * Caret move kinds numbered 0 to 13; a same-named enum in the Handler namespace is a separate
 * type.
 */
namespace TextEditerControl
{
    internal enum CaretMovementType
    {
        None,
        CharLeft,
        CharRight,
        Backspace,
        WordLeft,
        WordRight,
        LineUp,
        LineDown,
        PageUp,
        PageDown,
        LineStart,
        LineEnd,
        DocumentStart,
        DocumentEnd
    }
}
