using System;
using KDDataLib;

namespace RalteTec.WpfForm.CoreDataLibImpl
{
    /// <summary>
    /// Formats of the data library beyond KDFileType.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// The 3D structure text read by Mol2dTo3D.
        /// </summary>
        KC3 = 7,
    }

    /// <summary>
    /// Facade over the native chemistry data library. The IntPtr results are UTF-16 JSON of a
    /// KDDataJsonModel: read them with StringConvertTool.IntPtrToStringUniString and free them with
    /// Marshal.FreeHGlobal. File types are KDFileType values. The five flags of the conversions
    /// are passed to the library as they are.
    /// </summary>
    public static class KDDataLibUtil
    {
        public static void InitConfig(string cacheDir, string version) => KDDataLibNative.InitConfig(cacheDir, version);
        public static void InitializeData() => KDDataLibNative.InitializeData();
        public static bool IsInitializeData() => KDDataLibNative.IsInitializeData();

        public static IntPtr ConvertFileContent2Json(string content, int type, bool b1, bool b2, bool b3, bool b4, bool b5) => KDDataLibNative.ConvertFileContent2Json(content, type);
        public static IntPtr ConvertCDXFile2Json(string path, bool b1, bool b2, bool b3, bool b4, bool b5) => KDDataLibNative.ConvertCDXFile2Json(path);
        public static IntPtr ConvertKDXFile2Json(string path, bool b1, bool b2, bool b3, bool b4, bool b5) => KDDataLibNative.ConvertKDXFile2Json(path);
        public static IntPtr ConvertKDJson2FileContent(string kdJson, int type, bool b1, bool b2, bool b3, bool b4, bool b5) => KDDataLibNative.ConvertKDJson2FileContent(kdJson, type);
        public static IntPtr ConvertKDJson2FileContent(string kdJson, FileType type, bool b1, bool b2, bool b3, bool b4) => KDDataLibNative.ConvertKDJson2FileContent(kdJson, (int)type);
        public static IntPtr ConvertKDJson2CDXFile(string kdJson, string path, bool b1, bool b2, bool b3, bool b4, bool b5) => KDDataLibNative.ConvertKDJson2CDXFile(kdJson, path);
        /// <summary>
        /// thumbPath, pngPath and jpgPath are the previews packed with the document; "" for none.
        /// </summary>
        public static IntPtr ConvertKDJson2KDXFile(string kdJson, string path, string thumbPath, string pngPath, string jpgPath, bool b1, bool b2, bool b3, bool b4, bool b5) => KDDataLibNative.ConvertKDJson2KDXFile(kdJson, path);
        public static IntPtr ConvertKDJson2Smiles(string kdJson) => KDDataLibNative.ConvertKDJson2Smiles(kdJson);
        public static IntPtr ConvertSmiles2Json(string smiles, float bondLength, float angle) => KDDataLibNative.ConvertSmiles2Json(smiles, bondLength, angle);
        public static IntPtr CleanUp(string kdJson, float bondLength, float radian) => KDDataLibNative.CleanUp(kdJson, bondLength, radian);
        public static IntPtr GetChirlityFromKDJson(string kdJson) => KDDataLibNative.GetChirlityFromKDJson(kdJson);
        public static IntPtr Mol2dTo3D(string mol) => KDDataLibNative.Mol2dTo3D(mol);
        public static IntPtr Convert3DJson2Json(string json) => KDDataLibNative.Convert3DJson2Json(json);
        public static IntPtr TFJson2KDJson(string json) => KDDataLibNative.TFJson2KDJson(json);
        public static IntPtr ChemFormulaParse(string formula) => KDDataLibNative.ChemFormulaParse(formula);
        public static bool IsMolV2000(string text) => KDDataLibNative.IsMolV2000(text);
        public static bool IsMolV3000(string text) => KDDataLibNative.IsMolV3000(text);
        public static bool IsSmiles(string text) => KDDataLibNative.IsSmiles(text);
        public static bool ExceedMolV2000(string kdJson) => KDDataLibNative.ExceedMolV2000(kdJson);
        public static bool nativeStructMatch(string smiles1, string smiles2) => KDDataLibNative.StructMatch(smiles1, smiles2, false);
        public static bool substructMatch(string smiles1, string smiles2) => KDDataLibNative.StructMatch(smiles1, smiles2, true);
    }
}
