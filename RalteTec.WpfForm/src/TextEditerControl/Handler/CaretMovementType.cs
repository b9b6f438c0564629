/*
 * Duplicates TextEditerControl.CaretMovementType member for member; values match, but converting
 * between the two needs an explicit cast.
 */
using System.Windows;

namespace TextEditerControl.Handler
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
