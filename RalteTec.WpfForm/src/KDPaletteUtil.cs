/*
 * Static facade over the palette engine aliased as PaletteCLR, plus file reading and writing built
 * on the KDDataLibUtil converters. Almost every method forwards its arguments unchanged to the
 * PaletteCLR member of the same name and returns that result. Most of them take an optional pid
 * string that defaults to empty; a few require it. The file methods carry their own logic.
 * GetFileJsonData picks a converter by extension and deserializes the JSON it gets back. The
 * writers convert elements JSON and then either let the library write the file or write the
 * returned content themselves. A write counts as successful only when the returned JSON has Code
 * 0.
 */
using RalteTec.Config;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;
using PaletteCLR = TalleFen.CorePaletteUtil;
namespace RalteTec.WpfForm
{
    /// <summary>
    /// Apart from the delegate field below, the class keeps no state of its own, so what a pid
    /// selects is decided entirely by PaletteCLR.
    /// </summary>
    public static class KDPaletteUtil
    {


        /// <summary>
        /// The field is public, settable and null until assigned, so anything that invokes it has
        /// to check for null first.
        /// </summary>
        [Obsolete]
        public static PaletteToolChangedHandler PaletteToolChanged = null;

        /// <summary>
        /// Canvas context, format JSON, config and canvas size go straight through, and the string
        /// PaletteCLR returns is passed back unmodified.
        /// </summary>
        public static string GeneratePalette(DrawCanvasContext canvas, string formatJson, KDConfigValue config, float canvasWidth, float canvasHeight)
        {
            return PaletteCLR.GeneratePalette(canvas, formatJson, config, canvasWidth, canvasHeight);
        }

        /// <summary>
        /// Unlike most wrappers here, pid has no default and must be supplied.
        /// </summary>
        public static void DeletePalette(string pid)
        {
            PaletteCLR.DeletePalette(pid);
        }

        public static bool StickPalette(string pid)
        {
            return PaletteCLR.StickPalette(pid);
        }

        /// <summary>
        /// The event args are routed with the optional pid, and PaletteCLR's bool is returned
        /// as-is.
        /// </summary>
        public static bool OnTouchEvent(CLRKDEventArgs args, string pid = "")
        {
            return PaletteCLR.OnTouchEvent(args, pid);
        }

        /// <summary>
        /// The callback delegate is handed to PaletteCLR without any wrapping.
        /// </summary>
        public static void SetActionBack(GActionsCallBack actionBack, string pid = "")
        {
            PaletteCLR.SetActionBack(actionBack, pid);
        }

        public static bool SetBaseTool(string toolName, string param, string pid = "")
        {
            return PaletteCLR.SetBaseTool(toolName, param, pid);
        }

        /// <summary>
        /// Only stores the format through PaletteCLR; applying it is the separate ApplyFormat call
        /// below.
        /// </summary>
        public static void SetFormat(string format, string pid = "")
        {
            PaletteCLR.SetFormat(format, pid);
        }

        public static void ApplyFormat(string pid = "")
        {
            PaletteCLR.ApplyFormat(pid);
        }

        /// <summary>
        /// WriteFile passes this value, read with the default pid, to the PNG renderer.
        /// </summary>
        public static string GetFormatValue(string pid = "")
        {
            return PaletteCLR.GetFormatValue(pid);
        }
        public static string GetForwordFormat(string pid = "")
        {
            return PaletteCLR.GetForwordFormat(pid);
        }

        public static string GetCurrentTool(string pid = "")
        {
            return PaletteCLR.GetCurrentTool(pid);
        }

        /// <summary>
        /// Clear defaults pid to empty, whereas Empty below requires it.
        /// </summary>
        public static void Clear(string pid = "")
        {
            PaletteCLR.Clear(pid);
        }
        public static bool Empty(string pid)
        {
            return PaletteCLR.Empty(pid);
        }
        /// <summary>
        /// BackStep and ForwardStep return PaletteCLR's bool unchanged.
        /// </summary>
        public static bool BackStep(string pid = "")
        {
            return PaletteCLR.BackStep(pid);
        }

        public static bool ForwardStep(string pid = "")
        {
            return PaletteCLR.ForwardStep(pid);
        }



        /// <summary>
        /// callBack defaults to true and is forwarded together with the centre point and scale.
        /// </summary>
        public static void SetPaletteScale(float cx, float cy, float scale, bool callBack = true, string pid = "")
        {
            PaletteCLR.SetPaletteScale(cx, cy, scale, callBack, pid);
        }

        /// <summary>
        /// Requires an explicit pid.
        /// </summary>
        public static float GetPaletteScale(string pid)
        {
            return PaletteCLR.GetPaletteScale(pid);
        }


        public static void SetAlignType(KDAlignType alignType, string pid = "")
        {
            PaletteCLR.SetAlignType(alignType, pid);
        }

        /// <summary>
        /// The direction is set at a point; GetNodeDirect below reads it back as an int, not as a
        /// KDAutoNodeDirect.
        /// </summary>
        public static bool SetNodeDirect(KDAutoNodeDirect direct, KDPoint point, string pid = "")
        {
            return PaletteCLR.SetNodeDirect(direct, point, pid);
        }

        public static int GetNodeDirect(KDPoint point, string pid = "")
        {
            return PaletteCLR.GetNodeDirect(point, pid);
        }


        /// <summary>
        /// Requires an explicit pid.
        /// </summary>
        public static void SetCanvasRealBounds(KDRectangle bounds, string pid)
        {
            PaletteCLR.SetCanvasRealBounds(bounds, pid);
        }

        public static string GetSelectedColor(string pid = "")
        {
            return PaletteCLR.GetSelectedColor(pid);
        }

        public static bool SetSelectedColor(string color, string pid = "")
        {
            return PaletteCLR.SetSelectedColor(color, pid);
        }

        /// <summary>
        /// The point is returned as PaletteCLR computes it, with no conversion here.
        /// </summary>
        public static KDPoint TransPoints(KDPoint point, string pid = "")
        {
            return PaletteCLR.TransPoints(point, pid);
        }

        /// <summary>
        /// OnInputFinish passes the HTML string on; OnInputCancel passes only the pid.
        /// </summary>
        public static void OnInputFinish(string html, string pid = "")
        {
            PaletteCLR.OnInputFinish(html, pid);
        }

        public static void OnInputCancel(string pid = "")
        {
            PaletteCLR.OnInputCancel(pid);
        }

        /// <summary>
        /// AllChemisAnalysis and ChemisAnalysis both return PaletteCLR's string without parsing it.
        /// </summary>
        public static string AllChemisAnalysis(string pid = "")
        {
            return PaletteCLR.AllChemisAnalysis(pid);
        }

        public static string ChemisAnalysis(string pid = "")
        {
            return PaletteCLR.ChemisAnalysis(pid);
        }

        public static bool IsSelectedElements(string pid = "")
        {
            return PaletteCLR.IsSelectedElements(pid);
        }

        /// <summary>
        /// SetFileContent and UpdateFileContent take the same json and format pair and differ only
        /// in the PaletteCLR member they call.
        /// </summary>
        public static bool SetFileContent(string json, string format, string pid = "")
        {
            return PaletteCLR.SetFileContent(json, format, pid);
        }

        public static bool UpdateFileContent(string json, string format, string pid = "")
        {
            return PaletteCLR.UpdateFileContent(json, format, pid);
        }

        public static bool CleanUp(string pid = "")
        {
            return PaletteCLR.CleanUp(pid);
        }

        /// <summary>
        /// WriteFile uses this JSON for its CDX, text and image paths.
        /// </summary>
        public static string GetAllElementsJson(string pid = "")
        {
            return PaletteCLR.GetAllElementsJson(pid);
        }
        /// <summary>
        /// WriteFile uses this variant for the KDX archive only.
        /// </summary>
        public static string GetAllElementsJsonWhetherNull(string pid = "")
        {
            return PaletteCLR.GetAllElementsJsonWhetherNull(pid);
        }
        public static string GetSelectedMoleculeElementsJson(string pid = "")
        {
            return PaletteCLR.GetSelectedMoleculeElementsJson(pid);
        }
        public static string GetSelectedElementsJson(string pid = "")
        {
            return PaletteCLR.GetSelectedElementsJson(pid);
        }

        /// <summary>
        /// Struct2Name returns a string; the two callback wrappers below feed JSON back in.
        /// </summary>
        public static string Struct2Name(string pid = "")
        {
            return PaletteCLR.Struct2Name(pid);
        }

        public static void Struct2NameCallBack(string json, string pid = "")
        {
            PaletteCLR.Struct2NameCallBack(json, pid);
        }

        public static void DynamicStruct2NameCallBack(string json, string pid = "")
        {
            PaletteCLR.DynamicStruct2NameCallBack(json, pid);
        }

        /// <summary>
        /// The two Name2Struct overloads differ only in the cx and cy pair, which goes through
        /// unchanged.
        /// </summary>
        public static bool Name2Struct(string json, string pid = "")
        {
            return PaletteCLR.Name2Struct(json, pid);
        }

        public static bool Name2Struct(string json, float cx, float cy, string pid = "")
        {
            return PaletteCLR.Name2Struct(json, cx, cy, pid);
        }

        /// <summary>
        /// Requires an explicit pid.
        /// </summary>
        public static void ResetPaletteMatrix(string pid)
        {
            PaletteCLR.ResetPaletteMatrix(pid);
        }

        public static void TranslatePalette(float distanceX, float distanceY, string pid = "")
        {
            PaletteCLR.TranslatePalette(distanceX, distanceY, pid);
        }

        /// <summary>
        /// Reads a structure file into a KDDataJsonModel. A missing file yields a freshly
        /// constructed model rather than null.
        /// </summary>
        public static KDDataJsonModel GetFileJsonData(string filePath)
        {
            // Interning makes every call with the same path lock one shared string instance. Two
            // reads of one file therefore run one after the other, while reads of different paths
            // do not block each other.
            lock (string.Intern(filePath + "openFile"))
            {
                // If the file does not exist, this new model is what gets returned.
                var jsonData = new KDDataJsonModel();
                if (File.Exists(filePath))
                {
                    var fileType = Path.GetExtension(filePath);
                    var state = KDFileType.Unknown;
                    // The extension is matched case-insensitively: "a.CDX" gives ".cdx" and takes
                    // the CDX branch. A path without an extension gives an empty string and stays
                    // Unknown.
                    switch (fileType.ToLower())
                    {
                        case ".king":
                            state = KDFileType.King;
                            break;
                        case ".mol":
                            // .mol is mapped to Unknown, the same as any unrecognised extension,
                            // so it takes the text branch with Unknown's numeric value.
                            state = KDFileType.Unknown;
                            break;
                        case ".cdx":
                            state = KDFileType.CDX;
                            break;
                        case ".kdx":
                            state = KDFileType.KDX;
                            break;
                        default:
                            break;
                    }

                    IntPtr ptr;
                    // CDX and KDX are converted straight from the path. Every other case, King
                    // included, is read below as UTF-8 text and passed with the integer value of
                    // state.
                    if (state == KDFileType.CDX)
                    {
                        ptr = KDDataLibUtil.ConvertCDXFile2Json(filePath, true, true, true, true, true);
                    }
                    else if (state == KDFileType.KDX)
                    {
                        ptr = KDDataLibUtil.ConvertKDXFile2Json(filePath, true, true, true, true, true);
                    }
                    else
                    {
                        ptr = KDDataLibUtil.ConvertFileContent2Json(File.ReadAllText(filePath, System.Text.Encoding.UTF8), (int)state, true, true, true, true, true);
                    }

                    // The native buffer is copied into a managed string before FreeHGlobal
                    // releases it; reversing these two lines would read freed memory.
                    var jsonString = StringConvertTool.IntPtrToStringUniString(ptr);
                    Marshal.FreeHGlobal(ptr);
                    // jsonData is replaced by whatever Json.NET produces from the returned text.
                    jsonData = JsonConvert.DeserializeObject<KDDataJsonModel>(jsonString);
                }
                return jsonData;
            }


        }

        /// <summary>
        /// Writes kdJson, passed in by the caller, to filePath as the given type.
        /// </summary>
        public static bool WriteToTempCDX(string filePath, string kdJson, KDFileType fileType)
        {
            var flag = false;
            // For CDX the library writes the file itself from the path it is given.
            if (fileType == KDFileType.CDX)
            {
                var resultPtr = KDDataLibUtil.ConvertKDJson2CDXFile(kdJson, filePath, false, false, false, true, true);
                var conversion = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(resultPtr));
                // A null deserialization result counts as failure, because null?.Code == 0 is a
                // lifted comparison that evaluates to false.
                flag = conversion?.Code == 0;
                return flag;
            }
            else
            {
                // For other types the library returns the content, and this method writes it only
                // when Code is 0.
                var resultPtr = KDDataLibUtil.ConvertKDJson2FileContent(kdJson, (int)fileType, false, false, false, true, true);
                var conversion = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(resultPtr));
                if (conversion != null && conversion.Code == 0)
                {
                    // FileMode.Create truncates an existing file, FileShare.None keeps other
                    // handles out during the write, and WriteLine adds a trailing newline after
                    // the content.
                    var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
                    var sw = new StreamWriter(fs);
                    sw.WriteLine(conversion.Content);
                    // Closing the writer flushes its buffer into the stream before the stream is
                    // closed.
                    sw.Close();
                    fs.Close();
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Saves the palette selected by the default pid to fileFullPath and returns true only on a
        /// Code of 0 or a completed text write.
        /// </summary>
        public static bool WriteFile(string fileFullPath, KDFileType fileType, bool isOle = false)
        {
            var result = false;
            // The elements JSON comes from the palette, not from a parameter.
            var kdJson = GetAllElementsJson();
            // CDX behaves as in WriteToTempCDX: the library writes the file from the path.
            if (fileType == KDFileType.CDX)
            {
                var resultPtr = KDDataLibUtil.ConvertKDJson2CDXFile(kdJson, fileFullPath, false, false, false, true, true);
                var conversion = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(resultPtr));
                result = conversion?.Code == 0;
            }
            else if (fileType == KDFileType.KDX)
            {
                var kdxTempPath = PathConfig.KdxTempPath; //当前路径的文件夹下
                // The temp folder for the preview images is created on demand.
                if (!Directory.Exists(kdxTempPath))
                {
                    Directory.CreateDirectory(kdxTempPath);
                }

                var imgPath = "";
                var jpgPath = "";
                var tbPath = "";
                // Outside OLE mode, a PNG is rendered from the JSON and the current format, and a
                // JPG and a thumbnail are derived from that PNG. In OLE mode all three paths stay
                // empty strings and are passed to the converter that way.
                if (!isOle)
                {
                    imgPath = PaleeteImageGeneric.GetPngImage(kdxTempPath, kdJson, GetFormatValue());
                    jpgPath = ImageConvertorTool.ConvertPngToJpgImage(kdxTempPath, imgPath);
                    tbPath = ImageConvertorTool.ConvertPngToThumbnail(kdxTempPath, imgPath);
                    // Unlocking happens just before the conversion writes to fileFullPath, and
                    // relocking just after it; both are skipped in OLE mode.
                    FileHandleOperateProxy.UnLockOpenedKdxFile(fileFullPath);
                }
                // The archive is built from GetAllElementsJsonWhetherNull rather than kdJson,
                // together with the three image paths.
                var resultPtr = KDDataLibUtil.ConvertKDJson2KDXFile(GetAllElementsJsonWhetherNull(), fileFullPath, tbPath, imgPath, jpgPath, false, false, false, true, true);
                if (!isOle)
                {
                    //压缩完成
                    FileHandleOperateProxy.LockOpenedKdxFile(fileFullPath);
                }

                var conversion = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(resultPtr));
                // As in the CDX branch, a null conversion or any Code other than 0 gives false.
                result = conversion?.Code == 0;

            }
            else
            {
                // Every other file type gets text content back from the library, and this method
                // writes that content itself.
                var resultPtr = KDDataLibUtil.ConvertKDJson2FileContent(kdJson, (int)fileType, false, false, false, true, true);
                var conversion = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(resultPtr));
                // If the conversion is null or its Code is non-zero, no file is created and the
                // result stays false.
                if (conversion != null && conversion.Code == 0)
                {
                    var fs = new FileStream(fileFullPath, FileMode.Create, FileAccess.Write, FileShare.None);
                    var sw = new StreamWriter(fs);
                    sw.WriteLine(conversion.Content);
                    sw.Close();
                    fs.Close();
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts caller-supplied JSON to text and writes it to fileFullPath.
        /// </summary>
        public static bool WriteFileToOLETemp(string fileFullPath, string paletteContentJsonString)
        {
            var result = false;
            // The type argument is fixed at 2 here instead of coming from a KDFileType parameter.
            var resultPtr = KDDataLibUtil.ConvertKDJson2FileContent(paletteContentJsonString, 2, false, false, false, true, true);
            var conversion = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(resultPtr));
            if (conversion != null && conversion.Code == 0)
            {
                var fs = new FileStream(fileFullPath, FileMode.Create, FileAccess.Write, FileShare.None);
                var sw = new StreamWriter(fs);
                sw.WriteLine(conversion.Content);
                sw.Close();
                fs.Close();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The stroke point lists and gesture type go to PaletteCLR unchanged.
        /// </summary>
        public static void RecognitionGestureFinished(
            List<List<KDPoint>> points, int type,
            string pid = "")
        {
            PaletteCLR.RecognitionGestureFinished(points, type, pid);
        }

        public static void SetGestureAtom(string atomName, string pid = "")
        {
            PaletteCLR.SetGestureAtom(atomName, pid);
        }

        public static void SetGestureSup(string supName, string pid = "")
        {
            PaletteCLR.SetGestureSup(supName, pid);
        }

        /// <summary>
        /// The Availability checks return PaletteCLR's bool, and each one pairs with the action of
        /// the same stem below it.
        /// </summary>
        public static bool CopyAsIsAvailability(string pid = "")
        {
            return PaletteCLR.CopyAsIsAvailability(pid);
        }

        public static bool CopyAsCdxIsAvailability(string pid = "")
        {
            return PaletteCLR.CopyAsCdxIsAvailability(pid);
        }

        public static bool CloneSelectedAvailability(string pid = "")
        {
            return PaletteCLR.CloneSelectedAvailability(pid);
        }

        /// <summary>
        /// CloneSelected and CutSelected return PaletteCLR's string result without inspecting it.
        /// </summary>
        public static string CloneSelected(string pid = "")
        {
            return PaletteCLR.CloneSelected(pid);
        }

        public static bool CutSelectedAvailability(string pid = "")
        {
            return PaletteCLR.CutSelectedAvailability(pid);
        }

        public static string CutSelected(string pid = "")
        {
            return PaletteCLR.CutSelected(pid);
        }

        /// <summary>
        /// This overload pastes at a point. The next one takes isGroup instead of a point, and both
        /// default applyFormat to true.
        /// </summary>
        public static void PasteStruct(KDPoint point, string kdjson,
            bool applyFormat = true, string pid = "")
        {
            PaletteCLR.PasteStruct(point, kdjson, applyFormat, pid);
        }

        public static void PasteStruct(string kdjson, bool applyFormat = true, bool isGroup = false, string pid = "")
        {
            PaletteCLR.PasteStruct(kdjson, applyFormat, isGroup, pid);
        }

        public static void PasteText(KDPoint point, string text, string pid = "")
        {
            PaletteCLR.PasteText(point, text, pid);
        }

        /// <summary>
        /// Pasted text goes through PaletteCLR.PasteHtml, not a method named PasteKDText.
        /// </summary>
        public static void PasteKDText(KDPoint point, string text, string pid = "")
        {
            PaletteCLR.PasteHtml(point, text, pid);
        }

        /// <summary>
        /// Image path, width and height are passed through without validation.
        /// </summary>
        public static void PasteImg(KDPoint point, string imgPath, float width,
            float height, string pid = "")
        {
            PaletteCLR.PasteImg(point, imgPath, width, height, pid);
        }

        public static bool Join(string pid = "")
        {
            return PaletteCLR.Join(pid);
        }

        public static bool JoinAvailability(string pid = "")
        {
            return PaletteCLR.JoinAvailability(pid);
        }


        /// <summary>
        /// Point-based checks and actions all take the KDPoint as given.
        /// </summary>
        public static bool SelectMoleculeAvailability(KDPoint point, string pid = "")
        {
            return PaletteCLR.SelectMoleculeAvailability(point, pid);
        }

        public static bool EditTextAvailability(KDPoint point, string pid = "")
        {
            return PaletteCLR.EditTextAvailability(point, pid);
        }

        public static void EditText(KDPoint point, string pid = "")
        {
            PaletteCLR.EditText(point, pid);
        }

        public static bool SelectMolecule(KDPoint point, string pid = "")
        {
            return PaletteCLR.SelectMolecule(point, pid);
        }

        public static bool SelectAll(string pid = "")
        {
            return PaletteCLR.SelectAll(pid);
        }

        public static bool DeleteSelect(string pid = "")
        {
            return PaletteCLR.DeleteSelect(pid);
        }

        /// <summary>
        /// The GShortCut wrappers each return PaletteCLR's bool for the atom, group, bond type,
        /// compound or translation passed in.
        /// </summary>
        public static bool GShortCutAtom(string atomName, string pid = "")
        {
            return PaletteCLR.GShortCutAtom(atomName, pid);
        }

        public static bool GShortCutSup(string supName, string pid = "")
        {
            return PaletteCLR.GShortCutSup(supName, pid);
        }

        public static bool GShortCutBond(int bondType, string pid = "")
        {
            return PaletteCLR.GShortCutBond(bondType, pid);
        }

        public static bool GShortCutCompound(string compountName, string pid = "")
        {
            return PaletteCLR.GShortCutCompound(compountName, pid);
        }

        /// <summary>
        /// TranslateDown carries the distances, while TranslateUp takes only the pid.
        /// </summary>
        public static bool GShortCutTranslateDown(float distanceX, float distanceY, string pid = "")
        {
            return PaletteCLR.GShortCutTranslateDown(distanceX, distanceY, pid);
        }

        public static bool GShortCutTranslateUp(string pid = "")
        {
            return PaletteCLR.GShortCutTranslateUp(pid);
        }

        /// <summary>
        /// Merge and unmerge each have a matching Availability check just below.
        /// </summary>
        public static bool SelectedMoleculeMergeGroup(string pid = "")
        {
            return PaletteCLR.SelectedMoleculeMergeGroup(pid);
        }

        public static bool SelectedMoleculeUnMergeGroup(string pid = "")
        {
            return PaletteCLR.SelectedMoleculeUnMergeGroup(pid);
        }

        public static bool MergeGroupAvailability(string pid = "")
        {
            return PaletteCLR.MergeGroupAvailability(pid);
        }

        public static bool UnMergeGroupAvailability(string pid = "")
        {
            return PaletteCLR.UnMergeGroupAvailability(pid);
        }

        /// <summary>
        /// Returns an int, not a bool, exactly as PaletteCLR reports it.
        /// </summary>
        public static int HaveR(string pid = "")
        {
            return PaletteCLR.HaveR(pid);
        }

        public static void IsSaveFile(bool save, string pid = "")
        {
            PaletteCLR.IsSaveFile(save, pid);
        }

        public static bool MoleculeWrong(string pid = "")
        {
            return PaletteCLR.MoleculeWrong(pid);
        }

        public static void AddChemPropertyText(ChemPropertyPasteConfig config, string pid = "")
        {
            PaletteCLR.AddChemPropertyText(config, pid);
        }

        /// <summary>
        /// transparency defaults to true and is forwarded with the path.
        /// </summary>
        public static bool SaveSVGFile(string filePath, bool transparency = true, string pid = "")
        {
            return PaletteCLR.SaveSVGFile(filePath, transparency, pid);
        }

        /// <summary>
        /// The style is forwarded together with the apply flag; GetCShowStyle below reads it back.
        /// </summary>
        public static void SetCShowStyle(GCShowStyle style, bool apply, string pid = "")
        {
            PaletteCLR.SetCShowStyle(style, apply, pid);
        }

        public static bool HaveStruct(string pid = "")
        {
            return PaletteCLR.HaveStruct(pid);
        }

        public static GCShowStyle GetCShowStyle(string pid = "")
        {
            return PaletteCLR.GetCShowStyle(pid);
        }

        /// <summary>
        /// The colour flag is forwarded with apply; GetAtomNormalColor below reads it back.
        /// </summary>
        public static void SetAtomNormalColor(bool normalColor, bool apply, string pid = "")
        {
            PaletteCLR.SetAtomNormalColor(normalColor, apply, pid);
        }

        public static bool GetAtomNormalColor(string pid = "")
        {
            return PaletteCLR.GetAtomNormalColor(pid);
        }

        /// <summary>
        /// The availability result is returned as the ChirlityAvailable value PaletteCLR gives.
        /// </summary>
        public static ChirlityAvailable FindChirlityAvailability(string pid = "")
        {
            return PaletteCLR.FindChirlityAvailability(pid);
        }

        public static bool ShowChirlity(string pid = "")
        {
            return PaletteCLR.ShowChirlity(pid);
        }

        public static void CloseChirlity(string pid = "")
        {
            PaletteCLR.CloseChirlity(pid);
        }

        /// <summary>
        /// Feeds a JSON result back into PaletteCLR for the given pid.
        /// </summary>
        public static void FindChirlityCallback(string json, string pid = "")
        {
            PaletteCLR.FindChirlityCallback(json, pid);
        }

        public static bool ExpandSupAvailability(string pid = "")
        {
            return PaletteCLR.ExpandSupAvailability(pid);
        }

        public static void ExpandSup(string pid = "")
        {
            PaletteCLR.ExpandSup(pid);
        }

        public static bool ContractSupAvailability(string pid = "")
        {
            return PaletteCLR.ContractSupAvailability(pid);
        }

        public static void ContractSup(string pid = "")
        {
            PaletteCLR.ContractSup(pid);
        }

        /// <summary>
        /// Page bounds, the infinite flag and the small-change step are forwarded in this order.
        /// </summary>
        public static void SetPageSettings(bool infinite, float left, float top, float right,
            float bottom, float smallChange, string pid = "")
        {
            PaletteCLR.SetPageSettings(infinite, left, top, right, bottom, smallChange, pid);
        }

        /// <summary>
        /// Takes no pid, so the model alone is passed on.
        /// </summary>
        public static void OnThreadEnd(KDThreadModel model)
        {
            PaletteCLR.OnThreadEnd(model);
        }

        /// <summary>
        /// Returns PaletteCLR's list directly; the limit flag and bounds are not checked here.
        /// </summary>
        public static List<KDOptionCLR> GetAllOptions(bool limit, float left, float top, float right,
            float bottom, string pid = "")
        {
            return PaletteCLR.GetAllOptions(limit, left, top, right, bottom, pid);
        }

        /// <summary>
        /// From here to the end, settings take no pid and are forwarded as single global calls.
        /// </summary>
        public static void SetCacheDirPath(string dirPath)
        {
            PaletteCLR.SetCacheDirPath(dirPath);
        }
        public static void DeleteCacheDirPath()
        {
            PaletteCLR.DeleteCacheDirPath();
        }

        public static void SetAtomDBPath(string dbPath, string tableName)
        {
            PaletteCLR.SetAtomDBPath(dbPath, tableName);
        }

        public static void AddSupDBPath(string dbPath, string tableName)
        {
            PaletteCLR.AddSupDBPath(dbPath, tableName);
        }

        public static bool GetProofStatus()
        {
            return PaletteCLR.GetProofStatus();
        }

        public static void SetProofStatus(bool check)
        {
            PaletteCLR.SetProofStatus(check);
        }

        public static bool GetBaseLineStatus()
        {
            return PaletteCLR.GetBaseLineStatus();
        }

        public static void SetBaseLineStatus(bool open)
        {
            PaletteCLR.SetBaseLineStatus(open);
        }

        public static void SetAppVersion(string version)
        {
            PaletteCLR.SetAppVersion(version);
        }

        /// <summary>
        /// Maximum, minimum and step are forwarded unchecked, so their ordering is left to
        /// PaletteCLR.
        /// </summary>
        public static void SetScaleConfigure(float maxScale, float minScale, float step)
        {
            PaletteCLR.SetScaleConfigure(maxScale, minScale, step);
        }

        public static void SetDebug(bool debug)
        {
            PaletteCLR.SetDebug(debug);
        }
    }
}
