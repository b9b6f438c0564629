// Stand-in for the absent native drawing engine. It is not an engine: it keeps what the bridge
// hands it (palettes by id, the tool, the document JSON, the format and other settings) and hands
// it back, and raises the callbacks that follow directly from that state. Whatever needs chemistry
// or geometry (drawing by mouse, layout, naming, chirality, clean-up, 3D, search) answers "not
// available": false, empty, or its input unchanged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using KDModel;

namespace KDCore
{
    /// <summary>The canvas the engine draws into (implemented by the bridge).</summary>
    public abstract class KDCanvas
    {
        public abstract void OnDrawStart();
        public abstract void OnDrawEnd();
        /// <summary>The view matrix as six floats (m11, m12, m21, m22, dx, dy); reset when it went back to identity.</summary>
        public abstract void SetMatrix(float[] matrix, bool reset);
    }

    /// <summary>Engine to UI callbacks (implemented by the bridge).</summary>
    public abstract unsafe class KDActionsCallBack
    {
        public abstract void PaletteChangedTool(string tool, string param);
        public abstract void BackStep(bool available);
        public abstract void ForwardStep(bool available);
        public abstract void ElementChanged(bool isEmpty);
        public abstract void OleChanged(bool isEmpty);
        public abstract void SelectElementsChanged(bool selected);
        public abstract void CopyAvailable(bool available);
        public abstract void CutAvailable(bool available);
        public abstract void SaveAvailable(bool available);
        public abstract void ScaleChanged(float scale);
        public abstract void ConfigChanged(GKDConfigValue* config);
    }

    /// <summary>Matrix maths the engine asks of the host (implemented by the bridge).</summary>
    public abstract class KDMatrix
    {
        public abstract float[] Multiply(float[] m1, float[] m2);
        public abstract void TransformPoint(float[] m, float x, float y, out float rx, out float ry);
    }

    public static unsafe class KDEngine
    {
        internal const string EmptyDocument = "{\"nodes\":[],\"bonds\":[]}";

        sealed class Palette
        {
            public KDCanvas Canvas;
            public KDActionsCallBack CallBack;
            public string Format, ForwardFormat, Tool = "", ToolParam = "", SelectedColor = "#FF000000";
            public GKDConfigValue Config;
            public float[] Matrix = { 1, 0, 0, 1, 0, 0 };
            public float Scale = 1;
            public readonly List<string> Steps = new List<string> { "" };
            public int Step, SavedStep;
            public bool AllSelected;
            public string Document => Steps[Step];
        }

        static readonly Dictionary<int, Palette> palettes = new Dictionary<int, Palette>();
        static int lastId;
        static KDMatrix matrixUtil;
        static float maxScale = float.MaxValue, minScale = 0;
        static bool proof, baseLine;

        /// <summary>No palette (null) is answered as a palette with nothing set.</summary>
        static Palette Get(KDPalette* palette)
        {
            if (palette == null)
            {
                return new Palette();
            }
            lock (palettes)
            {
                return palettes[palette->Id];
            }
        }

        public static void InitCore(KDMatrix util) => matrixUtil = util;

        public static KDPalette* GeneratePalette(KDCanvas canvas, string formatJson, GKDConfigValue config, float width, float height)
        {
            KDPalette* palette = (KDPalette*)Marshal.AllocHGlobal(sizeof(KDPalette));
            lock (palettes)
            {
                palette->Id = ++lastId;
                palettes[palette->Id] = new Palette { Canvas = canvas, Format = formatJson, ForwardFormat = formatJson, Config = config };
            }
            return palette;
        }

        public static void DeletePalette(KDPalette* palette)
        {
            lock (palettes)
            {
                palettes.Remove(palette->Id);
            }
            Marshal.FreeHGlobal((IntPtr)palette);
        }

        public static void SetActionBack(KDPalette* palette, KDActionsCallBack callBack) => Get(palette).CallBack = callBack;

        /// <summary>The palette becomes the one the UI works on: its state is raised again for the UI.</summary>
        public static void StickPalette(KDPalette* palette)
        {
            Palette p = Get(palette);
            if (p.CallBack != null)
            {
                RaiseState(p, p.CallBack);
            }
        }

        /// <summary>Back/forward, copy/cut and save availability as the palette's state gives them.</summary>
        static void RaiseState(Palette p, KDActionsCallBack cb)
        {
            cb.BackStep(p.Step > 0);
            cb.ForwardStep(p.Step < p.Steps.Count - 1);
            cb.CopyAvailable(p.AllSelected);
            cb.CutAvailable(p.AllSelected);
            cb.SaveAvailable(p.Step != p.SavedStep);
        }

        public static void DetachClient(KDPalette* palette)
        {
            lock (palettes)
            {
                if (palettes.TryGetValue(palette->Id, out Palette p))
                {
                    p.Canvas = null;
                    p.CallBack = null;
                }
            }
        }

        // Tools
        public static bool SetBaseTool(KDPalette* palette, string tool, string param)
        {
            Palette p = Get(palette);
            p.Tool = tool;
            p.ToolParam = param;
            p.CallBack?.PaletteChangedTool(tool, param);
            return true;
        }
        public static string GetCurrentTool(KDPalette* palette) => Newtonsoft.Json.JsonConvert.SerializeObject(new { tool = Get(palette).Tool, param = Get(palette).ToolParam });

        // Format and display settings
        public static void SetFormat(KDPalette* palette, string json)
        {
            Palette p = Get(palette);
            p.ForwardFormat = p.Format;
            p.Format = json;
        }
        public static string GetFormatValue(KDPalette* palette) => Get(palette).Format;
        public static string GetForwordFormat(KDPalette* palette) => Get(palette).ForwardFormat;
        public static void ApplyFormat(KDPalette* palette) => Redraw(Get(palette));
        public static void SetConfig(KDPalette* palette, GKDConfigValue config, bool apply)
        {
            Palette p = Get(palette);
            p.Config = config;
            if (apply && p.CallBack != null)
            {
                p.CallBack.ConfigChanged(&config);
            }
        }
        public static GKDConfigValue GetConfig(KDPalette* palette) => Get(palette).Config;
        public static string GetSelectedColor(KDPalette* palette) => Get(palette).SelectedColor;
        public static bool SetSelectedColor(KDPalette* palette, string color)
        {
            Get(palette).SelectedColor = color;
            return true;
        }

        // View
        public static void SetPaletteScale(KDPalette* palette, float cx, float cy, float scale, bool callBack)
        {
            Palette p = Get(palette);
            scale = Math.Max(minScale, Math.Min(maxScale, scale));
            float f = scale / p.Scale;
            SetMatrix(p, matrixUtil.Multiply(new[] { f, 0, 0, f, cx - f * cx, cy - f * cy }, p.Matrix), scale, false);
            if (callBack)
            {
                p.CallBack?.ScaleChanged(scale);
            }
        }
        public static float GetPaletteScale(KDPalette* palette) => Get(palette).Scale;
        public static void ResetPaletteMatrix(KDPalette* palette) => SetMatrix(Get(palette), new float[] { 1, 0, 0, 1, 0, 0 }, 1, true);
        public static void TranslatePalette(KDPalette* palette, float dx, float dy) => SetMatrix(Get(palette), matrixUtil.Multiply(new float[] { 1, 0, 0, 1, dx, dy }, Get(palette).Matrix), Get(palette).Scale, false);
        /// <summary>From canvas to document coordinates (through the inverse of the view matrix).</summary>
        public static void TransPoint(KDPalette* palette, float x, float y, out float rx, out float ry) => matrixUtil.TransformPoint(Get(palette).Matrix, x, y, out rx, out ry);

        static void SetMatrix(Palette p, float[] matrix, float scale, bool reset)
        {
            p.Matrix = matrix;
            p.Scale = scale;
            p.Canvas?.SetMatrix(matrix, reset);
        }

        // Document and undo
        public static string GetAllElementsJson(KDPalette* palette) => Get(palette).Document;
        public static string GetAllElementsJsonWhetherNull(KDPalette* palette) => Get(palette).Document == "" ? EmptyDocument : Get(palette).Document;
        public static string GetSelectedElementsJson(KDPalette* palette) => Get(palette).AllSelected ? Get(palette).Document : "";
        public static bool Empty(KDPalette* palette) => Get(palette).Document == "";

        /// <summary>Loads a document: it becomes the only step and counts as saved. A format given is kept as the palette's.</summary>
        public static bool SetFileContent(KDPalette* palette, string json, string format)
        {
            Palette p = Get(palette);
            KeepFormat(p, format);
            p.Steps.Clear();
            p.Steps.Add(json ?? "");
            p.Step = p.SavedStep = 0;
            Changed(p);
            return true;
        }

        /// <summary>Replaces the document as a new undoable step.</summary>
        public static bool UpdateFileContent(KDPalette* palette, string json, string format)
        {
            Palette p = Get(palette);
            KeepFormat(p, format);
            p.Steps.RemoveRange(p.Step + 1, p.Steps.Count - p.Step - 1);
            p.Steps.Add(json ?? "");
            p.Step++;
            Changed(p);
            return true;
        }

        static void KeepFormat(Palette p, string format)
        {
            if (!string.IsNullOrEmpty(format))
            {
                p.Format = format;
            }
        }

        public static bool BackStep(KDPalette* palette) => MoveStep(Get(palette), -1);
        public static bool ForwardStep(KDPalette* palette) => MoveStep(Get(palette), 1);

        static bool MoveStep(Palette p, int by)
        {
            if (p.Step + by < 0 || p.Step + by >= p.Steps.Count)
            {
                return false;
            }
            p.Step += by;
            Changed(p);
            return true;
        }

        public static void IsSaveFile(KDPalette* palette, bool save)
        {
            Palette p = Get(palette);
            p.SavedStep = save ? p.Step : -1;
            p.CallBack?.SaveAvailable(!save);
        }

        static void Changed(Palette p)
        {
            p.AllSelected = false;
            Redraw(p);
            KDActionsCallBack cb = p.CallBack;
            if (cb == null)
            {
                return;
            }
            cb.ElementChanged(p.Document == "");
            cb.SelectElementsChanged(false);
            RaiseState(p, cb);
            // last, as the OLE save-back then marks the save as done
            cb.OleChanged(p.Document == "");
        }

        /// <summary>The stand-in has no geometry, so a redraw draws nothing between start and end.</summary>
        static void Redraw(Palette p)
        {
            p.Canvas?.OnDrawStart();
            p.Canvas?.OnDrawEnd();
        }

        // Selection and clipboard: the stand-in can only select the whole document
        public static bool SelectAll(KDPalette* palette)
        {
            Palette p = Get(palette);
            p.AllSelected = p.Document != "";
            p.CallBack?.SelectElementsChanged(p.AllSelected);
            p.CallBack?.CopyAvailable(p.AllSelected);
            p.CallBack?.CutAvailable(p.AllSelected);
            return p.AllSelected;
        }
        public static bool IsSelectedElements(KDPalette* palette) => Get(palette).AllSelected;
        public static bool DeleteSelect(KDPalette* palette) => IsSelectedElements(palette) && UpdateFileContent(palette, "", "");
        public static string CloneSelected(KDPalette* palette) => IsSelectedElements(palette) ? Newtonsoft.Json.JsonConvert.SerializeObject(new { json = Get(palette).Document, text = "", texthtml = "" }) : "";
        public static string CutSelected(KDPalette* palette)
        {
            string cloned = CloneSelected(palette);
            DeleteSelect(palette);
            return cloned;
        }
        /// <summary>A structure is taken only into an empty document, where it stays as given; merging needs geometry.</summary>
        public static void PasteStruct(KDPalette* palette, string kdjson, bool applyFormat, bool isGroup)
        {
            if (Empty(palette) && !string.IsNullOrEmpty(kdjson))
            {
                UpdateFileContent(palette, kdjson, "");
            }
        }
        public static void PasteStruct(KDPalette* palette, string kdjson, float x, float y, bool applyFormat) => PasteStruct(palette, kdjson, applyFormat, false);
        public static void PasteText(KDPalette* palette, float x, float y, string text, bool html) { }
        public static void PasteImg(KDPalette* palette, float x, float y, string imgPath, float width, float height) { }

        // Settings kept and handed back
        public static void SetScaleConfigure(float max, float min, float step)
        {
            maxScale = max;
            minScale = min;
        }
        public static bool GetProofStatus() => proof;
        public static void SetProofStatus(bool check) => proof = check;
        public static bool GetBaseLineStatus() => baseLine;
        public static void SetBaseLineStatus(bool open) => baseLine = open;
        public static void SetDebug(bool debug) { }
        public static void SetAppVersion(string version) { }
        public static void SetCacheDirPath(string dirPath) { }
        public static void DeleteCacheDirPath() { }
        public static void SetAtomDBPath(string dbPath, string tableName) { }
        public static void AddSupDBPath(string dbPath, string tableName) { }
        public static void SetCanvasRealBounds(KDPalette* palette, KDGraph.KRectangle bounds) { }
        public static void SetPageSettings(KDPalette* palette, bool infinite, float left, float top, float right, float bottom, float smallChange) { }
        public static void OnThreadEnd(int threadId) { }

        // Off-screen image palettes and SVG: no geometry, so a document that is not empty gives a
        // blank picture of a fixed size, one element without paths; an empty one gives no picture
        static readonly KDOption* blankElement = (KDOption*)Marshal.AllocHGlobal(sizeof(KDOption));
        public static KDPalette* GenerateImagePalette(KDCanvas canvas, string formatJson, float width, float height) => GeneratePalette(canvas, formatJson, default(GKDConfigValue), width, height);
        public static KDOption*[] Draw(KDPalette* palette, string kdJson, string formatJson, out KDGraph.KRectangle frame)
        {
            if (string.IsNullOrEmpty(kdJson) || kdJson == EmptyDocument)
            {
                frame = default(KDGraph.KRectangle);
                return new KDOption*[0];
            }
            frame = new KDGraph.KRectangle { right = 100, bottom = 100 };
            *blankElement = default(KDOption);
            return new[] { blankElement };
        }
        public static KDOption*[] GetAllOptions(KDPalette* palette, bool limit, KDGraph.KRectangle bounds) => new KDOption*[0];
        /// <summary>A blank SVG of the size Draw gives; for an empty document, or a file that cannot be written, false.</summary>
        public static bool SaveSVGFile(KDPalette* palette, string filePath, bool transparency)
        {
            Palette p = Get(palette);
            if (Draw(palette, p.Document, p.Format, out KDGraph.KRectangle frame).Length == 0)
            {
                return false;
            }
            try
            {
                File.WriteAllText(filePath, FormattableString.Invariant($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{frame.right - frame.left}\" height=\"{frame.bottom - frame.top}\"/>"));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        // Not available: input by mouse, gestures and text, editing that needs geometry, chemistry
        public static bool OnTouchEvent(KDPalette* palette, int status, float x, float y, bool shift, bool ctrl, bool alt) => false;
        public static void OnInputFinish(KDPalette* palette, string html) { }
        public static void OnInputCancel(KDPalette* palette) { }
        public static void RecognitionGestureFinished(KDPalette* palette, List<List<KDGraph.KPoint>> points, int type) { }
        public static void SetGestureAtom(KDPalette* palette, string atomName) { }
        public static void SetGestureSup(KDPalette* palette, string supName) { }
        public static bool GShortCut(KDPalette* palette, string kind, string value) => false;
        /// <summary>Of the functions asked about, only copying as another format is there (for the selection); the conversion then fails in the data library.</summary>
        public static bool Available(KDPalette* palette, string function) => function == "CopyAsCdx" && Get(palette).AllSelected;
        public static bool AvailableAt(KDPalette* palette, string function, float x, float y) => false;
        public static bool Edit(KDPalette* palette, string function) => false;
        public static bool EditAt(KDPalette* palette, string function, float x, float y) => false;
        public static bool Name2Struct(KDPalette* palette, string json) => false;
        public static bool Name2Struct(KDPalette* palette, string json, float x, float y) => false;
        public static void AddChemPropertyText(KDPalette* palette, bool formula, bool exactMass, bool molWt, bool elemAnal, bool mz, int decimalCount) { }
        public static int GetNodeDirect(KDPalette* palette, float x, float y) => -1;
        public static string Analysis(KDPalette* palette, bool all) => "";
        public static string Struct2Name(KDPalette* palette) => "";
        public static void Struct2NameCallBack(KDPalette* palette, string json, bool dynamic) { }
        public static int HaveR(KDPalette* palette) => 0;
        /// <summary>0 = RS, 1 = RSClosed, 2 = none.</summary>
        public static int FindChirlityAvailability(KDPalette* palette) => 2;
        public static void FindChirlityCallback(KDPalette* palette, string json) { }
        public static bool GetAtomHPre(GAtom* atom) => false;
    }
}
