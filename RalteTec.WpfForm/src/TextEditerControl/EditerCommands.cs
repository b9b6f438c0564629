/*
 * Declares two routed commands owned by TextEditor for case conversion: Ctrl+Shift+U for uppercase
 * and Ctrl+U for lowercase. They only carry name and gesture, so nothing runs until a
 * CommandBinding handles them.
 */
using System.Windows;
using System.Windows.Input;

namespace TextEditerControl
{
    public class EditerCommands
    {
        public static readonly RoutedCommand ConvertToUppercase
            = new RoutedCommand("ConvertToUppercase", typeof(TextEditor),new InputGestureCollection(){
                new KeyGesture(Key.U, ModifierKeys.Control | ModifierKeys.Shift)});

        public static readonly RoutedCommand ConvertToLowercase
            = new RoutedCommand("ConvertToLowercase", typeof(TextEditor), new InputGestureCollection(){
                new KeyGesture(Key.U, ModifierKeys.Control)});
    }
}
