/*
 * Shared enums and callback delegate types for the TalleFen namespace.
 */
using RS = System;

namespace TalleFen
{
    public enum ActionStatus
    {
        /// <summary>
        /// Values run from 0 at None to 6 at WheelDown; each Mouse-prefixed name is an alias with
        /// the same value, so MouseDown == Down.
        /// </summary>
        None,
        Down,
        Up,
        Hover,
        Drag,
        WheelUp,
        WheelDown,
        MouseDown = Down,
        MouseUP = Up,
        MouseMove = Hover,
        MouseDrag = Drag,
        MouseWheelUp = WheelUp,
        MouseWheelDown = WheelDown,
    }

   
    public enum ActionType
    {
        /// <summary>
        /// Numbering starts at 1, so default(ActionType), which is 0, matches no named member.
        /// </summary>
        All = 1,
        Flow = 2,
        Arrow = 3,
        Bracket = 4,
        Text = 5,
        Node = 6,
        Bond = 7,
        NodeProperty = 8,
    }
    /// <summary>
    /// The bool argument is marshalled as one byte.
    /// </summary>
    public delegate void BackStepCallBackEventHandler([RS.Runtime.InteropServices.MarshalAs(RS.Runtime.InteropServices.UnmanagedType.U1)] bool available);
    public delegate void CopyCallBackEventHandler();
    public delegate void ElementChangedEventHandler(string toolName,nint parma);
}
