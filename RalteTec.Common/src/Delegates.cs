/*
 * Declares two delegate signatures: one takes an object and EventArgs, the other only a sender.
 */
using System;

namespace RalteTec.Common
{
    public delegate void EventParam2Handler(object obj, EventArgs obj2);

    public delegate void HideRichTextBoxHandler(object sender);
}
