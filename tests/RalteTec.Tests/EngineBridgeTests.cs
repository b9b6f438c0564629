using System.Collections.Generic;
using System.Drawing.Drawing2D;
using KDCore;
using RalteTec.WpfForm;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.KDMathHelper;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using Xunit;

namespace RalteTec.Tests
{
    /// <summary>
    /// The engine bridge (005 TalleFen) as 002 calls it: palette registry, callbacks through
    /// GActionsCallBackImpl, view matrix through KDMatrixUtil.
    /// </summary>
    public class EngineBridgeTests
    {
        /// <summary>Records what the engine draws; the UI's canvas is WPF and does not run here.</summary>
        class RecordingCanvas : DrawCanvasContext
        {
            /// <summary>
            /// Only drawing start and end are recorded. The shape calls are no-ops because these
            /// tests check state, not output.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public float[] LastMatrix;

            public override void OnDrawStart() => Calls.Add("start");
            public override void OnDrawEnd() => Calls.Add("end");
            public override void SetMatrix(float[] value) => LastMatrix = value;
            /// <summary>
            /// Both matrix paths keep six elements in System.Drawing order: m11, m12, m21, m22, dx,
            /// dy.
            /// </summary>
            public override void MatrixChanged(Matrix matrix) => LastMatrix = matrix.Elements;
            public override void DrawSegmentLine(KDLineSegmentPath path, float sx, float sy, float ex, float ey) { }
            public override void DrawArc(KDArcLinePath path, float x, float y, float radius, float radian, float ex, float ey, bool isClockwise) { }
            public override void DrawEllipse(KDCirclePath path, float cx, float cy, float rx, float ry) { }
            public override void DrawRectangle(KDRectanglePath path, float x, float y, float width, float height) { }
            public override void DrawPolygon(KDPolygonPath path, List<KDPoint> points) { }
            public override void DrawOrbital(KDOrbitalPath path, List<KDPoint> points) { }
            public override void DrawKDText(KDTextPath path, float sx, float sy) { }
            public override void DrawText(KDTextPath path, float sx, float sy) { }
            public override void DrawImage(KDImagePath path, float x, float y, float width, float height) { }
            /// <summary>
            /// Fixed bounds give the engine the same text size on every run.
            /// </summary>
            public override KDRectangle MeasureTextBounds(KDOptionCLR opts) => new KDRectangle(1, 2, 3, 4);
            public override void DeleteDraw(KDOptionCLR opts) { }
        }

        static string NewPalette(RecordingCanvas canvas, GActionsCallBackImpl callBack = null)
        {
            // InitCore runs for every new palette, so each palette's view matrix goes through
            // KDMatrixUtil.
            KDCoreUtil.InitCore(new KDMatrixUtil());
            // "{}" is an empty document on an 800 by 600 canvas. The callback is attached
            // afterwards, so events from creation are not seen.
            string pid = CorePaletteUtil.GeneratePalette(canvas, "{}", new KDConfigValue(), 800, 600);
            if (callBack != null)
            {
                CorePaletteUtil.SetActionBack(callBack, pid);
            }
            return pid;
        }

        [Fact]
        public void PaletteRegistryFollowsGenerateStickAndDelete()
        {
            string first = NewPalette(new RecordingCanvas());
            string second = NewPalette(new RecordingCanvas());
            // The most recently generated palette becomes the current one.
            Assert.Equal(second, RalteTecPalette.Instance.Pid);

            // Sticking makes an existing palette current. An unknown id returns false.
            Assert.True(CorePaletteUtil.StickPalette(first));
            Assert.Equal(first, RalteTecPalette.Instance.Pid);
            Assert.False(CorePaletteUtil.StickPalette("no such palette"));

            // "" acts on the current palette only
            CorePaletteUtil.SetBaseTool("GAtomTool", "N", "");
            Assert.Contains("GAtomTool", CorePaletteUtil.GetCurrentTool(first));
            Assert.DoesNotContain("GAtomTool", CorePaletteUtil.GetCurrentTool(second));

            CorePaletteUtil.DeletePalette(first);
            // Deleting the current palette leaves no current palette, even though second still
            // exists.
            Assert.Null(RalteTecPalette.Instance);
            CorePaletteUtil.DeletePalette(second);
        }

        [Fact]
        public void WithEveryTabClosedTheWorkFolderQueueGetsNoFormatInsteadOfAnError()
        {
            CorePaletteUtil.DeletePalette(NewPalette(new RecordingCanvas()));
            Assert.Null(RalteTecPalette.Instance);
            // as Folder.UpdatePicAndSmiles asks for the current format
            Assert.Null(KDPaletteUtil.GetFormatValue(""));
        }

        [Fact]
        public void EngineCallbacksReachTheUiHandlers()
        {
            var callBack = new GActionsCallBackImpl();
            var events = new List<string>();
            callBack.FunctionAvailableStatusChanged += (function, available) => events.Add(function + " " + available);
            callBack.ConfigChangedHandler += config => events.Add("config " + config.CShowStyle + " " + config.NormalColor);
            string pid = NewPalette(new RecordingCanvas(), callBack);

            // Loading a non-empty document makes Save available.
            CorePaletteUtil.UpdateFileContent("{\"nodes\":[{}]}", "", pid);
            Assert.Contains(AvailableChangedFunctions.Save + " True", events);

            events.Clear();
            // Marking the file saved turns Save off. The next two calls each raise a config
            // change, and the last one carries Hidden and false.
            CorePaletteUtil.IsSaveFile(true, pid);
            CorePaletteUtil.SetCShowStyle(GCShowStyle.Hidden, true, pid);
            CorePaletteUtil.SetAtomNormalColor(true, false, pid);
            Assert.Contains(AvailableChangedFunctions.Save + " False", events);
            Assert.Contains("config Hidden False", events);
            Assert.True(CorePaletteUtil.GetAtomNormalColor(pid));
            CorePaletteUtil.DeletePalette(pid);
        }

        [Fact]
        public void AfterATabIsStuckAPastedStructureIsUnsavedAndCopyAsFollowsTheSelection()
        {
            var callBack = new GActionsCallBackImpl();
            var events = new List<string>();
            callBack.FunctionAvailableStatusChanged += (function, available) => events.Add(function + " " + available);
            callBack.OLEChanged += isEmpty => events.Add("ole " + isEmpty);
            string pid = NewPalette(new RecordingCanvas(), callBack);
            // as a new tab: saved, then selected (the selection's Save callback clears IsTabChanging)
            KDPaletteUtil.IsSaveFile(true, pid);
            events.Clear();
            // Selecting the tab ends with a Save False event, after the saved state set just
            // above.
            Assert.True(KDPaletteUtil.StickPalette(pid));
            Assert.Equal(AvailableChangedFunctions.Save + " False", events[events.Count - 1]);

            // a recognition that found nothing pastes nothing
            KDPaletteUtil.PasteStruct(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.TFJson2KDJson("{}")), true, false, pid);
            // The converted "{}" recognition holds no structure, so the palette stays empty.
            Assert.True(KDPaletteUtil.Empty(pid));

            events.Clear();
            // Pasting a node at a point fills the clipboard state ("ole False") and leaves the
            // document unsaved.
            KDPaletteUtil.PasteStruct(new KDPoint(10, 20, 0), "{\"nodes\":[{}]}", true, pid);
            Assert.Contains("ole False", events);
            Assert.Contains(AvailableChangedFunctions.Save + " True", events);

            Assert.True(KDPaletteUtil.SelectAll(pid));
            Assert.True(KDPaletteUtil.CopyAsCdxIsAvailability(pid));
            events.Clear();
            // Undoing the paste removes the selected structure, so Copy and copy-as-CDX both
            // become unavailable.
            KDPaletteUtil.BackStep(pid);
            Assert.Contains(AvailableChangedFunctions.Copy + " False", events);
            Assert.False(KDPaletteUtil.CopyAsCdxIsAvailability(pid));
            CorePaletteUtil.DeletePalette(pid);
        }

        [Fact]
        public void ViewMatrixGoesThroughTheUiMatrixHelper()
        {
            var canvas = new RecordingCanvas();
            float scale = 0;
            var callBack = new GActionsCallBackImpl();
            callBack.ScaleChanged += value => scale = value;
            string pid = NewPalette(canvas, callBack);

            // Scale 2 with offset (100, 50) gives {2, 0, 0, 2, -100, -50}, so screen = 2 ×
            // document − (100, 50). TransPoints maps the other way: ((300 + 100) / 2, (250 + 50) /
            // 2) = (200, 150).
            CorePaletteUtil.SetPaletteScale(100, 50, 2, true, pid);
            Assert.Equal(new float[] { 2, 0, 0, 2, -100, -50 }, canvas.LastMatrix);
            Assert.Equal(2, scale);
            KDPoint point = CorePaletteUtil.TransPoints(new KDPoint(300, 250), pid);
            Assert.Equal(200, point.X);
            Assert.Equal(150, point.Y);

            // Reset restores the identity matrix and a scale of 1.
            CorePaletteUtil.ResetPaletteMatrix(pid);
            Assert.Equal(new float[] { 1, 0, 0, 1, 0, 0 }, canvas.LastMatrix);
            Assert.Equal(1, CorePaletteUtil.GetPaletteScale(pid));
            CorePaletteUtil.DeletePalette(pid);
        }
    }
}
