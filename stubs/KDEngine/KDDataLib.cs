// Stand-in for the absent native chemistry data library (format conversion, SMILES/MOL, clean-up,
// chirality, 3D, structure search). It converts nothing: the engine's own document JSON is handed
// back as the content of a .king text and of a .kdx file, and every other format or chemistry call
// answers with a failing Code (or false). Results are UTF-16 JSON in HGlobal memory, which the
// caller frees with Marshal.FreeHGlobal.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace KDDataLib
{
    public static class KDDataLibNative
    {
        const int King = 2;
        static bool initialized;

        static IntPtr Result(int code, string content = "", string kdJson = "")
        {
            return Marshal.StringToHGlobalUni(JsonConvert.SerializeObject(new { code, content, kdJson, smiles = "" }));
        }

        static IntPtr NotAvailable() => Result(1);

        /// <summary>Only the engine's own JSON is taken back; other text is a format the stand-in cannot read.</summary>
        static IntPtr FromDocument(string text) => text != null && text.TrimStart().StartsWith("{") ? Result(0, "", text.Trim()) : NotAvailable();

        public static void InitConfig(string cacheDir, string version) { }
        public static void InitializeData() => initialized = true;
        public static bool IsInitializeData() => initialized;

        public static IntPtr ConvertKDJson2FileContent(string kdJson, int type) => type == King ? Result(0, kdJson) : NotAvailable();
        public static IntPtr ConvertFileContent2Json(string content, int type) => type == King || type == 1 ? FromDocument(content) : NotAvailable();

        /// <summary>A file held by another program or read-only is not written: a failing Code.</summary>
        public static IntPtr ConvertKDJson2KDXFile(string kdJson, string path)
        {
            try
            {
                File.WriteAllText(path, kdJson);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return Result(1);
            }
            return Result(0);
        }

        public static IntPtr ConvertKDXFile2Json(string path) => File.Exists(path) ? FromDocument(File.ReadAllText(path)) : NotAvailable();
        public static IntPtr ConvertCDXFile2Json(string path) => NotAvailable();
        public static IntPtr ConvertKDJson2CDXFile(string kdJson, string path) => NotAvailable();
        public static IntPtr ConvertKDJson2Smiles(string kdJson) => NotAvailable();
        public static IntPtr ConvertSmiles2Json(string smiles, float bondLength, float angle) => NotAvailable();
        public static IntPtr CleanUp(string kdJson, float bondLength, float radian) => Result(0, "", kdJson);
        public static IntPtr GetChirlityFromKDJson(string kdJson) => NotAvailable();
        public static IntPtr Mol2dTo3D(string mol) => NotAvailable();
        public static IntPtr Convert3DJson2Json(string json) => NotAvailable();
        /// <summary>The answer is the document itself, not a result: "" when nothing could be converted.</summary>
        public static IntPtr TFJson2KDJson(string json) => Marshal.StringToHGlobalUni("");
        public static IntPtr ChemFormulaParse(string formula) => NotAvailable();
        public static bool IsMolV2000(string text) => false;
        public static bool IsMolV3000(string text) => false;
        public static bool IsSmiles(string text) => false;
        public static bool ExceedMolV2000(string kdJson) => false;
        public static bool StructMatch(string smiles1, string smiles2, bool substructure) => false;
    }
}
