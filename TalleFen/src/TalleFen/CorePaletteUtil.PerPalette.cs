using System.Collections.Generic;
using System.Linq;
using KDCore;
using KDModel;

namespace TalleFen
{
    /// <summary>
    /// Per-palette entry points: each finds the palette of pid ("" = the current one) and forwards
    /// the call to the engine, converting the bridge's types into the engine's.
    /// </summary>
    public unsafe partial class CorePaletteUtil
    {
        /// <summary>
        /// The engine palette of pid; null when there is none, which the engine answers as a
        /// palette with nothing set.
        /// </summary>
        static KDPalette* P(string pid)
        {
            // The empty pid finds the current palette.
            RalteTecPalette palette = RalteTecPalette.Find(pid);
            return palette == null ? null : palette.Native;
        }

        static KDGraph.KPoint ToKPoint(KDPoint point)
        {
            // Z is copied unchanged, with no conversion.
            return new KDGraph.KPoint { x = point.X, y = point.Y, z = point.Z };
        }

        internal static KDConfigValue ToConfig(GKDConfigValue config)
        {
            return new KDConfigValue
            {
                CShowStyle = (GCShowStyle)config.Style,
                NormalColor = config.NormalColor != 0
            };
        }

        static GKDConfigValue ToNative(KDConfigValue config)
        {
            return new GKDConfigValue
            {
                Style = (int)config.CShowStyle,
                NormalColor = (byte)(config.NormalColor ? 1 : 0)
            };
        }

        internal static List<KDOptionCLR> ToOptions(KDOption*[] options)
        {
            List<KDOptionCLR> result = new List<KDOptionCLR>();
            foreach (KDOption* option in options)
            {
                // A null options array throws. Each pointer is wrapped in its own KDOptionCLR.
                result.Add(new KDOptionCLR(option));
            }
            return result;
        }

        // Palette
        /// <summary>
        /// Creates a palette in the engine, registers it under a new id and makes it current.
        /// </summary>
        public static string GeneratePalette(DrawCanvasContext canvas, string formatJson,
            KDConfigValue config, float canvasWidth, float canvasHeight)
        {
            // The "N" format gives 32 hex digits with no hyphens.
            string pid = System.Guid.NewGuid().ToString("N");
            KDCanvas adapter = new CanvasAdapter { Context = canvas };
            RalteTecPalette.Register(pid, KDEngine.GeneratePalette(adapter, formatJson,
                ToNative(config), canvasWidth, canvasHeight));
            return pid;
        }

        public static void DeletePalette(string pid)
        {
            RalteTecPalette palette = RalteTecPalette.Find(pid);
            if (palette == null)
            {
                return;
            }
            // palette.Native is read after Dispose and Remove, so Dispose must leave it intact.
            palette.Dispose();
            RalteTecPalette.Remove(palette);
            KDEngine.DeletePalette(palette.Native);
        }

        public static bool StickPalette(string pid)
        {
            // A failed Stick skips the engine call entirely.
            if (!RalteTecPalette.Stick(pid))
            {
                return false;
            }
            KDEngine.StickPalette(P(pid));
            return true;
        }

        public static void SetActionBack(GActionsCallBack actionBack, string pid)
        {
            // A new adapter is made on every call; the engine holds the latest one.
            KDEngine.SetActionBack(P(pid), new CallBackAdapter { Target = actionBack });
        }

        public static void SetCanvasRealBounds(KDRectangle bounds, string pid)
        {
            KDEngine.SetCanvasRealBounds(P(pid), new KDGraph.KRectangle
            {
                left = bounds.Left,
                top = bounds.Top,
                right = bounds.Right,
                bottom = bounds.Bottom
            });
        }

        public static void SetPageSettings(bool infinite, float left, float top, float right,
            float bottom, float smallChange, string pid)
        {
            KDEngine.SetPageSettings(P(pid), infinite, left, top, right, bottom, smallChange);
        }

        // Input and tools
        public static bool OnTouchEvent(CLRKDEventArgs args, string pid)
        {
            return KDEngine.OnTouchEvent(P(pid), (int)args.Status, args.X, args.Y, args.Shift,
                args.Ctrl, args.Alt);
        }

        public static bool SetBaseTool(string toolName, string param, string pid)
        {
            return KDEngine.SetBaseTool(P(pid), toolName, param);
        }

        public static string GetCurrentTool(string pid)
        {
            return KDEngine.GetCurrentTool(P(pid));
        }

        public static void OnInputFinish(string html, string pid)
        {
            KDEngine.OnInputFinish(P(pid), html);
        }

        public static void OnInputCancel(string pid)
        {
            KDEngine.OnInputCancel(P(pid));
        }

        public static void RecognitionGestureFinished(List<List<KDPoint>> points, int type,
            string pid)
        {
            // A null stroke or point list throws here, before the engine is called.
            KDEngine.RecognitionGestureFinished(P(pid),
                points.Select(stroke => stroke.Select(ToKPoint).ToList()).ToList(), type);
        }

        public static void SetGestureAtom(string atomName, string pid)
        {
            KDEngine.SetGestureAtom(P(pid), atomName);
        }

        public static void SetGestureSup(string supName, string pid)
        {
            KDEngine.SetGestureSup(P(pid), supName);
        }

        public static bool GShortCutAtom(string atomName, string pid)
        {
            return KDEngine.GShortCut(P(pid), "Atom", atomName);
        }

        public static bool GShortCutSup(string supName, string pid)
        {
            return KDEngine.GShortCut(P(pid), "Sup", supName);
        }

        public static bool GShortCutBond(int bondType, string pid)
        {
            // The bond type goes as decimal text; 2 becomes "2".
            return KDEngine.GShortCut(P(pid), "Bond", bondType.ToString());
        }

        public static bool GShortCutCompound(string compountName, string pid)
        {
            return KDEngine.GShortCut(P(pid), "Compound", compountName);
        }

        public static bool GShortCutTranslateDown(float distanceX, float distanceY, string pid)
        {
            // Formatted with the current culture: 1.5 and 2 give "1.5,2", or "1,5,2" where the
            // decimal separator is a comma.
            return KDEngine.GShortCut(P(pid), "TranslateDown", distanceX + "," + distanceY);
        }

        public static bool GShortCutTranslateUp(string pid)
        {
            return KDEngine.GShortCut(P(pid), "TranslateUp", "");
        }

        // View
        public static void SetPaletteScale(float cx, float cy, float scale, bool callBack,
            string pid)
        {
            KDEngine.SetPaletteScale(P(pid), cx, cy, scale, callBack);
        }

        public static float GetPaletteScale(string pid)
        {
            return KDEngine.GetPaletteScale(P(pid));
        }

        public static void ResetPaletteMatrix(string pid)
        {
            KDEngine.ResetPaletteMatrix(P(pid));
        }

        public static void TranslatePalette(float distanceX, float distanceY, string pid)
        {
            KDEngine.TranslatePalette(P(pid), distanceX, distanceY);
        }

        public static KDPoint TransPoints(KDPoint point, string pid)
        {
            KDEngine.TransPoint(P(pid), point.X, point.Y, out float x, out float y);
            // Only X and Y are transformed; Z passes through.
            return new KDPoint(x, y, point.Z);
        }

        // Format and style
        public static void SetFormat(string format, string pid)
        {
            KDEngine.SetFormat(P(pid), format);
        }

        public static void ApplyFormat(string pid)
        {
            KDEngine.ApplyFormat(P(pid));
        }

        public static string GetFormatValue(string pid)
        {
            return KDEngine.GetFormatValue(P(pid));
        }

        public static string GetForwordFormat(string pid)
        {
            return KDEngine.GetForwordFormat(P(pid));
        }

        public static GCShowStyle GetCShowStyle(string pid)
        {
            return ToConfig(KDEngine.GetConfig(P(pid))).CShowStyle;
        }

        public static bool GetAtomNormalColor(string pid)
        {
            return ToConfig(KDEngine.GetConfig(P(pid))).NormalColor;
        }

        public static string GetSelectedColor(string pid)
        {
            return KDEngine.GetSelectedColor(P(pid));
        }

        public static bool SetSelectedColor(string color, string pid)
        {
            return KDEngine.SetSelectedColor(P(pid), color);
        }

        public static void SetCShowStyle(GCShowStyle style, bool apply, string pid)
        {
            // Read, change, write: only Style changes, and NormalColor keeps its engine value.
            GKDConfigValue config = KDEngine.GetConfig(P(pid));
            config.Style = (int)style;
            KDEngine.SetConfig(P(pid), config, apply);
        }

        public static void SetAtomNormalColor(bool normalColor, bool apply, string pid)
        {
            GKDConfigValue config = KDEngine.GetConfig(P(pid));
            config.NormalColor = (byte)(normalColor ? 1 : 0);
            KDEngine.SetConfig(P(pid), config, apply);
        }

        // Document
        public static void Clear(string pid)
        {
            // Empty json and format clear the document through the update path.
            KDEngine.UpdateFileContent(P(pid), "", "");
        }

        public static bool Empty(string pid)
        {
            return KDEngine.Empty(P(pid));
        }

        public static bool HaveStruct(string pid)
        {
            // Always the opposite of Empty.
            return !KDEngine.Empty(P(pid));
        }

        public static bool SetFileContent(string json, string format, string pid)
        {
            return KDEngine.SetFileContent(P(pid), json, format);
        }

        public static bool UpdateFileContent(string json, string format, string pid)
        {
            return KDEngine.UpdateFileContent(P(pid), json, format);
        }

        public static string GetAllElementsJson(string pid)
        {
            return KDEngine.GetAllElementsJson(P(pid));
        }

        public static string GetAllElementsJsonWhetherNull(string pid)
        {
            return KDEngine.GetAllElementsJsonWhetherNull(P(pid));
        }

        public static string GetSelectedElementsJson(string pid)
        {
            return KDEngine.GetSelectedElementsJson(P(pid));
        }

        public static string GetSelectedMoleculeElementsJson(string pid)
        {
            // Makes the same engine call as GetSelectedElementsJson.
            return KDEngine.GetSelectedElementsJson(P(pid));
        }

        public static void IsSaveFile(bool save, string pid)
        {
            KDEngine.IsSaveFile(P(pid), save);
        }

        public static List<KDOptionCLR> GetAllOptions(bool limit, float left, float top,
            float right, float bottom, string pid)
        {
            return ToOptions(KDEngine.GetAllOptions(P(pid), limit,
                new KDGraph.KRectangle { left = left, top = top, right = right, bottom = bottom }));
        }

        public static bool SaveSVGFile(string filePath, bool transparency, string pid)
        {
            return KDEngine.SaveSVGFile(P(pid), filePath, transparency);
        }

        public static bool BackStep(string pid)
        {
            return KDEngine.BackStep(P(pid));
        }

        public static bool ForwardStep(string pid)
        {
            return KDEngine.ForwardStep(P(pid));
        }

        // Selection and editing
        public static bool IsSelectedElements(string pid)
        {
            return KDEngine.IsSelectedElements(P(pid));
        }

        public static bool SelectAll(string pid)
        {
            return KDEngine.SelectAll(P(pid));
        }

        public static bool DeleteSelect(string pid)
        {
            return KDEngine.DeleteSelect(P(pid));
        }

        public static bool SelectMolecule(KDPoint point, string pid)
        {
            return KDEngine.EditAt(P(pid), "SelectMolecule", point.X, point.Y);
        }

        public static bool SelectMoleculeAvailability(KDPoint point, string pid)
        {
            return KDEngine.AvailableAt(P(pid), "SelectMolecule", point.X, point.Y);
        }

        public static bool EditTextAvailability(KDPoint point, string pid)
        {
            return KDEngine.AvailableAt(P(pid), "EditText", point.X, point.Y);
        }

        public static void EditText(KDPoint point, string pid)
        {
            KDEngine.EditAt(P(pid), "EditText", point.X, point.Y);
        }

        public static void SetAlignType(KDAlignType alignType, string pid)
        {
            // The command is "Align" plus the enum member name. Renaming a member changes the
            // string, and an undefined value appends its number.
            KDEngine.Edit(P(pid), "Align" + alignType);
        }

        public static bool SetNodeDirect(KDAutoNodeDirect direct, KDPoint point, string pid)
        {
            // Built from the enum name in the same way as SetAlignType.
            return KDEngine.EditAt(P(pid), "NodeDirect" + direct, point.X, point.Y);
        }

        public static int GetNodeDirect(KDPoint point, string pid)
        {
            return KDEngine.GetNodeDirect(P(pid), point.X, point.Y);
        }

        public static bool Join(string pid)
        {
            return KDEngine.Edit(P(pid), "Join");
        }

        public static bool JoinAvailability(string pid)
        {
            return KDEngine.Available(P(pid), "Join");
        }

        public static bool SelectedMoleculeMergeGroup(string pid)
        {
            return KDEngine.Edit(P(pid), "MergeGroup");
        }

        public static bool SelectedMoleculeUnMergeGroup(string pid)
        {
            return KDEngine.Edit(P(pid), "UnMergeGroup");
        }

        public static bool MergeGroupAvailability(string pid)
        {
            return KDEngine.Available(P(pid), "MergeGroup");
        }

        public static bool UnMergeGroupAvailability(string pid)
        {
            return KDEngine.Available(P(pid), "UnMergeGroup");
        }

        public static bool ExpandSupAvailability(string pid)
        {
            return KDEngine.Available(P(pid), "ExpandSup");
        }

        public static void ExpandSup(string pid)
        {
            KDEngine.Edit(P(pid), "ExpandSup");
        }

        public static bool ContractSupAvailability(string pid)
        {
            return KDEngine.Available(P(pid), "ContractSup");
        }

        public static void ContractSup(string pid)
        {
            KDEngine.Edit(P(pid), "ContractSup");
        }

        // Clipboard
        public static bool CloneSelectedAvailability(string pid)
        {
            // Any selection makes clone, cut and copy available.
            return KDEngine.IsSelectedElements(P(pid));
        }

        public static string CloneSelected(string pid)
        {
            return KDEngine.CloneSelected(P(pid));
        }

        public static bool CutSelectedAvailability(string pid)
        {
            return KDEngine.IsSelectedElements(P(pid));
        }

        public static string CutSelected(string pid)
        {
            return KDEngine.CutSelected(P(pid));
        }

        public static bool CopyAsIsAvailability(string pid)
        {
            return KDEngine.IsSelectedElements(P(pid));
        }

        public static bool CopyAsCdxIsAvailability(string pid)
        {
            return KDEngine.Available(P(pid), "CopyAsCdx");
        }

        public static void PasteStruct(KDPoint point, string kdjson, bool applyFormat, string pid)
        {
            KDEngine.PasteStruct(P(pid), kdjson, point.X, point.Y, applyFormat);
        }

        public static void PasteStruct(string kdjson, bool applyFormat, bool isGroup, string pid)
        {
            KDEngine.PasteStruct(P(pid), kdjson, applyFormat, isGroup);
        }

        public static void PasteText(KDPoint point, string text, string pid)
        {
            KDEngine.PasteText(P(pid), point.X, point.Y, text, false);
        }

        public static void PasteHtml(KDPoint point, string text, string pid)
        {
            // The same call as PasteText, with the last flag marking the text as HTML.
            KDEngine.PasteText(P(pid), point.X, point.Y, text, true);
        }

        public static void PasteImg(KDPoint point, string imgPath, float width, float height,
            string pid)
        {
            KDEngine.PasteImg(P(pid), point.X, point.Y, imgPath, width, height);
        }

        // Chemistry
        public static string ChemisAnalysis(string pid)
        {
            return KDEngine.Analysis(P(pid), false);
        }

        public static string AllChemisAnalysis(string pid)
        {
            // true analyses everything, false the selection path only.
            return KDEngine.Analysis(P(pid), true);
        }

        public static void AddChemPropertyText(ChemPropertyPasteConfig config, string pid)
        {
            KDEngine.AddChemPropertyText(P(pid), config.EnableFormula, config.EnableExactMass,
                config.EnableMolWt, config.EnableElemAnal, config.EnableMz, config.DecimalCount);
        }

        public static bool CleanUp(string pid)
        {
            return KDEngine.Edit(P(pid), "CleanUp");
        }

        public static string Struct2Name(string pid)
        {
            return KDEngine.Struct2Name(P(pid));
        }

        public static void Struct2NameCallBack(string json, string pid)
        {
            KDEngine.Struct2NameCallBack(P(pid), json, false);
        }

        public static void DynamicStruct2NameCallBack(string json, string pid)
        {
            // Differs from Struct2NameCallBack only in the flag, set to true.
            KDEngine.Struct2NameCallBack(P(pid), json, true);
        }

        public static bool Name2Struct(string json, string pid)
        {
            return KDEngine.Name2Struct(P(pid), json);
        }

        public static bool Name2Struct(string json, float cx, float cy, string pid)
        {
            return KDEngine.Name2Struct(P(pid), json, cx, cy);
        }

        public static int HaveR(string pid)
        {
            return KDEngine.HaveR(P(pid));
        }

        public static bool MoleculeWrong(string pid)
        {
            return KDEngine.Available(P(pid), "MoleculeWrong");
        }

        public static ChirlityAvailable FindChirlityAvailability(string pid)
        {
            // An engine value outside ChirlityAvailable passes through as an undefined member.
            return (ChirlityAvailable)KDEngine.FindChirlityAvailability(P(pid));
        }

        public static bool ShowChirlity(string pid)
        {
            return KDEngine.Edit(P(pid), "ShowChirlity");
        }

        public static void CloseChirlity(string pid)
        {
            KDEngine.Edit(P(pid), "CloseChirlity");
        }

        public static void FindChirlityCallback(string json, string pid)
        {
            KDEngine.FindChirlityCallback(P(pid), json);
        }

        // Engine-wide
        public static void OnThreadEnd(KDThreadModel model)
        {
            // Engine-wide calls take no pid and affect every palette.
            KDEngine.OnThreadEnd(model.Id);
        }

        public static void SetCacheDirPath(string dirPath)
        {
            KDEngine.SetCacheDirPath(dirPath);
        }

        public static void SetAtomDBPath(string dbPath, string tableName)
        {
            KDEngine.SetAtomDBPath(dbPath, tableName);
        }

        public static void AddSupDBPath(string dbPath, string tableName)
        {
            KDEngine.AddSupDBPath(dbPath, tableName);
        }

        public static void SetAppVersion(string version)
        {
            KDEngine.SetAppVersion(version);
        }
    }
}
