/*
 * Collects objects in _clean_up_list and, when disposed, disposes every item that implements
 * IDisposable, so one context owns the lifetime of several marshalled values.
 */
using System;

namespace msclr.interop
{
    // destructor deletes all managed objects
    class marshal_context : global::System.IDisposable
    {
        internal readonly global::System.Collections.Generic.LinkedList<object> _clean_up_list = new global::System.Collections.Generic.LinkedList<object>();
        public marshal_context()
        {
        }

        void Dispose_m()
        {
            // Items are disposed in list order; items that are not IDisposable are skipped, and
            // the list is left unchanged after the loop.
            foreach (object item in _clean_up_list)
            {
                global::System.IDisposable disposable = item as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Dispose_m();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
