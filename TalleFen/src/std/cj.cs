/*
 * Fixed 12-byte struct with sequential native layout whose destruction and copying are delegated
 * to MR.cj_destroy and MR.cj_copy.
 */
namespace std
{
    [global::System.Runtime.CompilerServices.NativeCppClassAttribute]
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12)]
    internal struct cj
    {
        [global::System.Runtime.CompilerServices.SpecialName]
        public static unsafe void __s_funcs(cj* A_0)
        {
            MR.cj_destroy(A_0);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public static unsafe void __s_ctor(cj* A_0, cj* A_1)
        {
            // Both pointers are passed to MR.cj_copy in the same order they arrive.
            MR.cj_copy(A_0, A_1);
        }
    }
}
