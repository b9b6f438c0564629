using System.Runtime.InteropServices;
using KDCore;

/// <summary>
/// The module's calls into native code: settings go to the engine, buffers are HGlobal memory.
/// </summary>
internal static unsafe class MR
{
    internal static void DeleteCacheDirPath() => KDEngine.DeleteCacheDirPath();
    internal static bool GetProofStatus() => KDEngine.GetProofStatus();
    internal static void SetProofStatus(bool check) => KDEngine.SetProofStatus(check);
    internal static bool GetBaseLineStatus() => KDEngine.GetBaseLineStatus();
    internal static void SetBaseLineStatus(bool open) => KDEngine.SetBaseLineStatus(open);
    internal static void SetScaleConfigure(float maxScale, float minScale, float step) => KDEngine.SetScaleConfigure(maxScale, minScale, step);
    internal static void SetDebug(bool debug) => KDEngine.SetDebug(debug);
    internal static bool GetAtomHPre(KDModel.GAtom* atom) => KDEngine.GetAtomHPre(atom);
    internal static void DestroyAtom(KDModel.GAtom* atom) { }
    internal static void delete(void* pointer) => Marshal.FreeHGlobal((System.IntPtr)pointer);
    internal static void DeleteBuffer(void* pointer) => Marshal.FreeHGlobal((System.IntPtr)pointer);
    /// <summary>std.cj is an opaque value nothing fills, so there is nothing to destroy or copy.</summary>
    internal static void cj_destroy(std.cj* value) { }
    internal static void cj_copy(std.cj* to, std.cj* from) { }
}
