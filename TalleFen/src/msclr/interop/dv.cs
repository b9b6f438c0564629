/*
 * Owns a native char buffer held in _ptr and frees it with MR.DeleteBuffer when disposed.
 */
using System;

namespace msclr.interop
{
    // encapsulates a char*
    class dv : context_node_base, global::System.IDisposable
    {
        unsafe sbyte* _ptr;

        unsafe void delete_dv()
        {
            MR.DeleteBuffer((void*)this._ptr);
        }

        unsafe void finalize_dv()
        {
            MR.DeleteBuffer((void*)this._ptr);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected unsafe virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches release the same buffer through MR.DeleteBuffer, so the disposing and
            // finalizing paths end the same way; the buffer must be released only once.
            if (A_0)
            {
                MR.DeleteBuffer((void*)this._ptr);
                return;
            }
            finalize_dv();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
