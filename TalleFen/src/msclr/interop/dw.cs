/*
 * Copies a managed string into unmanaged memory as UTF-16 and hands the caller a char* to that
 * copy, which lives until Dispose frees it with FreeHGlobal.
 */
using System;

namespace msclr.interop
{
    // encapsulates a char**
    class dw : context_node_base, global::System.IDisposable
    {
        global::System.IntPtr _ip;
        public unsafe dw(char** _to_object, string _from_object)
        {
            // For a null string StringToHGlobalUni returns IntPtr.Zero, so *_to_object becomes
            // null and Dispose_m later skips the free.
            global::System.IntPtr val = global::System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            this._ip = val;
            *_to_object = (char*)val.ToPointer();
        }

        void destroy()
        {
            this.Dispose_m();
        }

        void Dispose_m()
        {
            if (this._ip != global::System.IntPtr.Zero)
            {
                global::System.Runtime.InteropServices.Marshal.FreeHGlobal(this._ip);
            }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches call Dispose_m, so freeing happens the same way whether or not the
            // call is disposing.
            if (A_0)
            {
                Dispose_m();
                return;
            }
            Dispose_m();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
