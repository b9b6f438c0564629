/*
 * COM import of the Text Services Framework thread manager, declared IUnknown-based, so methods
 * bind by vtable slot and their declared order must not change. PreserveSig is not set, so a
 * failing HRESULT surfaces as a thrown exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Interop;

namespace TextEditerControl
{
    [ComImport, Guid("aa80e801-2021-11d2-93e0-0060b067b86e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITfThreadMgr
    {
        void Activate(out int clientId);
        void Deactivate();
        /// <summary>
        /// Pointer outputs are raw COM references that the caller owns and must release.
        /// </summary>
        void CreateDocumentMgr(out IntPtr docMgr);
        void EnumDocumentMgrs(out IntPtr enumDocMgrs);
        void GetFocus(out IntPtr docMgr);
        void SetFocus(IntPtr docMgr);
        void AssociateFocus(IntPtr hwnd, IntPtr newDocMgr, out IntPtr prevDocMgr);
        void IsThreadFocus([MarshalAs(UnmanagedType.Bool)] out bool isFocus);
        void GetFunctionProvider(ref Guid classId, out IntPtr funcProvider);
        void EnumFunctionProviders(out IntPtr enumProviders);
        void GetGlobalCompartment(out IntPtr compartmentMgr);
    }
}
