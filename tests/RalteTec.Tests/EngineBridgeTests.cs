using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using KDCore;
using RalteTec.WpfForm;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.ExportPalette;
using RalteTec.WpfForm.KDMathHelper;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using Xunit;

namespace RalteTec.Tests
{
    /// <summary>
    /// The engine bridge (005 TalleFen) as 002 calls it: palette registry, callbacks through
    /// GActionsCallBackImpl, view matrix through KDMatrixUtil, path conversion, format JSON.
    /// </summary>
    public unsafe class EngineBridgeTests
    {
        /// <summary>Records what the engine draws; the UI's canvas is WPF and does not run here.</summary>
        class RecordingCanvas : DrawCanvasContext
        {
            public readonly List<string> Calls = new List<string>();
            public float[] LastMatrix;

            public override void OnDrawStart() => Calls.Add("start");
            public override void OnDrawEnd() => Calls.Add("end");
            public override void SetMatrix(float[] value) => LastMatrix = value;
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
            public override KDRectangle MeasureTextBounds(KDOptionCLR opts) => new KDRectangle(1, 2, 3, 4);
            public override void DeleteDraw(KDOptionCLR opts) { }
        }

        static string NewPalette(RecordingCanvas canvas, GActionsCallBackImpl callBack = null)
        {
            KDCoreUtil.InitCore(new KDMatrixUtil());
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
            Assert.Equal(second, RalteTecPalette.Instance.Pid);

            Assert.True(CorePaletteUtil.StickPalette(first));
            Assert.Equal(first, RalteTecPalette.Instance.Pid);
            Assert.False(CorePaletteUtil.StickPalette("no such palette"));

            // "" acts on the current palette only
            CorePaletteUtil.SetBaseTool("GAtomTool", "N", "");
            Assert.Contains("GAtomTool", CorePaletteUtil.GetCurrentTool(first));
            Assert.DoesNotContain("GAtomTool", CorePaletteUtil.GetCurrentTool(second));

            CorePaletteUtil.DeletePalette(first);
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

            CorePaletteUtil.UpdateFileContent("{\"nodes\":[{}]}", "", pid);
            Assert.Contains(AvailableChangedFunctions.Save + " True", events);

            events.Clear();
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
            Assert.True(KDPaletteUtil.StickPalette(pid));
            Assert.Equal(AvailableChangedFunctions.Save + " False", events[events.Count - 1]);

            // a recognition that found nothing pastes nothing
            KDPaletteUtil.PasteStruct(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.TFJson2KDJson("{}")), true, false, pid);
            Assert.True(KDPaletteUtil.Empty(pid));

            events.Clear();
            KDPaletteUtil.PasteStruct(new KDPoint(10, 20, 0), "{\"nodes\":[{}]}", true, pid);
            Assert.Contains("ole False", events);
            Assert.Contains(AvailableChangedFunctions.Save + " True", events);

            Assert.True(KDPaletteUtil.SelectAll(pid));
            Assert.True(KDPaletteUtil.CopyAsCdxIsAvailability(pid));
            events.Clear();
            KDPaletteUtil.BackStep(pid);
            Assert.Contains(AvailableChangedFunctions.Copy + " False", events);
            Assert.False(KDPaletteUtil.CopyAsCdxIsAvailability(pid));
            CorePaletteUtil.DeletePalette(pid);
        }

        [Fact]
        public void ADocumentRendersAsABlankPictureAndAMissingPreviewConvertsToNothing()
        {
            string pid = NewPalette(new RecordingCanvas());
            string image = CoreImagePaletteUtil.GenerateImagePalette(new KDImageCanvas(), "{}", 0, 0);
            Assert.Empty(CoreImagePaletteUtil.Draw(KDPaletteUtil.GetAllElementsJsonWhetherNull(pid), "{}", image).Options);
            KDPaletteUtil.PasteStruct("{\"nodes\":[{}]}", true, false, pid);
            KDImageResult result = CoreImagePaletteUtil.Draw(KDPaletteUtil.GetAllElementsJson(pid), "{}", image);
            Assert.Single(result.Options);
            Assert.True(result.Frame.right > 0 && result.Frame.bottom > 0);
            CoreImagePaletteUtil.DeleteImagePalette(image);
            CorePaletteUtil.DeletePalette(pid);

            // a preview PNG that was not written: the save of a .kdx goes on without its JPEG and thumbnail
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            Assert.False(ImageConvertBindCpp.Png2Jpeg(missing, missing + ".jpg"));
            Assert.False(ImageConvertBindCpp.Png2Thumb(missing, missing + ".thumb.png", 300, 300));
        }

        [Fact]
        public void ViewMatrixGoesThroughTheUiMatrixHelper()
        {
            var canvas = new RecordingCanvas();
            float scale = 0;
            var callBack = new GActionsCallBackImpl();
            callBack.ScaleChanged += value => scale = value;
            string pid = NewPalette(canvas, callBack);

            CorePaletteUtil.SetPaletteScale(100, 50, 2, true, pid);
            Assert.Equal(new float[] { 2, 0, 0, 2, -100, -50 }, canvas.LastMatrix);
            Assert.Equal(2, scale);
            KDPoint point = CorePaletteUtil.TransPoints(new KDPoint(300, 250), pid);
            Assert.Equal(200, point.X);
            Assert.Equal(150, point.Y);

            CorePaletteUtil.ResetPaletteMatrix(pid);
            Assert.Equal(new float[] { 1, 0, 0, 1, 0, 0 }, canvas.LastMatrix);
            Assert.Equal(1, CorePaletteUtil.GetPaletteScale(pid));
            CorePaletteUtil.DeletePalette(pid);
        }

        [Fact]
        public void EnginePathsConvertIntoTypedPaths()
        {
            var points = new KDGraph.KPoint[] { new KDGraph.KPoint { x = 1, y = 2 }, new KDGraph.KPoint { x = 3, y = 4 } };
            fixed (KDGraph.KPoint* p = points)
            fixed (char* html = "<b>N</b>")
            {
                var paths = new KPath[]
                {
                    new KPath { Type = (int)KPathType.Line, PointCount = 2, Points = p, LineWidth = 0.5f, LineColor = 0x80FF0010, LineCap = 1, LineStyle = 0 },
                    new KPath { Type = (int)KPathType.Text, PointCount = 1, Points = p, Text = html, IsNode = 1 },
                    new KPath { Type = (int)KPathType.Rectangle, Bounds = new KDGraph.KRectangle { left = 1, top = 2, right = 5, bottom = 7 }, Fill = 1, FillColor = 0xFF000000 },
                };
                fixed (KPath* pathPointer = paths)
                {
                    var option = new KDOption { Count = 3, Paths = pathPointer };
                    var clr = new KDOptionCLR(&option);

                    Assert.Equal(3, clr.Shape.Count);
                    KDDrawPath line = clr.Paths[0];
                    Assert.Equal(KDPathType.LineSegment, line.PathType);
                    Assert.Equal(3, line.LineSegment.EndPoint.X);
                    Assert.Equal(KDLineCap.ROUND_CAP, line.LineSegment.LineCap);
                    Assert.Equal(KDLineStyle.Solid, line.LineSegment.LineStyle);
                    Assert.Equal(new[] { 0x80, 0xFF, 0x00, 0x10 }, new[] { line.LineSegment.LineColor.Alpha, line.LineSegment.LineColor.Red, line.LineSegment.LineColor.Green, line.LineSegment.LineColor.Blue });

                    Assert.Equal(KDPathType.TEXT_PATH, clr.Paths[1].PathType);
                    Assert.Equal("<b>N</b>", clr.Paths[1].Text.Html);
                    Assert.True(clr.Paths[1].Text.IsNode);
                    Assert.Equal(KDPathType.kdptRectangle, ((KDPath)clr.Shape[2]).PathType);
                    Assert.Equal(5, clr.Paths[2].Rectangle.Bounds.Height);
                    Assert.True(clr.Paths[2].Rectangle.Fill);
                }
            }
        }

        [Fact]
        public void NativeThunksPassRectanglesThroughTheirRoots()
        {
            var canvas = new RecordingCanvas();
            var callBack = new GActionsCallBackImpl();
            KDRectangle bounds = null;
            callBack.OnBoundsChangedHandler += rect => bounds = rect;

            var native = (KDCanvasBase*)Marshal.AllocHGlobal(sizeof(KDCanvasBase));
            var nativeCallBack = (TalleFen.CoreActionsCallBack*)Marshal.AllocHGlobal(sizeof(TalleFen.CoreActionsCallBack));
            var canvasRoot = (DrawCanvasContextRoot*)&native->Context;
            var callBackRoot = (ActionsCallBackRoot*)&nativeCallBack->CallBack;
            Module1.SetCanvasContext(Module1.AllocCanvasContextRoot(canvasRoot), canvas);
            Module1.SetActionsCallBack(Module1.AllocActionsCallBackRoot(callBackRoot), callBack);

            KDGraph.KRectangle result;
            var option = new KDOption();
            Module1.CanvasBaseMeasureTextBounds(native, &result, &option);
            Assert.Equal(new[] { 1f, 2f, 3f, 4f }, new[] { result.left, result.top, result.right, result.bottom });

            var edges = new KDGraph.KRectangle { left = 5, top = 6, right = 15, bottom = 26 };
            Module1.CallBackBoundsChanged(nativeCallBack, &edges);
            Assert.Equal(10, bounds.Width);
            Assert.Equal(20, bounds.Height);

            Module1.FreeCanvasContextRoot(canvasRoot);
            Module1.FreeActionsCallBackRoot(callBackRoot);
            Marshal.FreeHGlobal((IntPtr)native);
            Marshal.FreeHGlobal((IntPtr)nativeCallBack);
        }

        [Fact]
        public void DensityConvertsBothWays()
        {
            var density = new KDensityImpl { Factor0 = 72, Factor1 = 2.54f };
            float points = Module1.DensityGetPoints(&density, 25.4f);
            Assert.Equal(72, points, 3);
            Assert.Equal(25.4f, Module1.DensityGetCentimeters(&density, points), 3);
        }
    }
}
