using System.Collections;
using System.Collections.Generic;
using KDCore;

namespace TalleFen
{
    public static class KDCoreUtil
    {
        /// <summary>
        /// Hands the UI's matrix maths to the engine; call before any palette is generated.
        /// </summary>
        public static void InitCore(CoreMatrixUtil matrixUtil)
        {
            KDEngine.InitCore(new MatrixAdapter { Util = matrixUtil });
        }
    }

    /// <summary>
    /// Off-screen palettes for drawing a document into an image. Their ids are separate from
    /// those of the visible palettes.
    /// </summary>
    public static unsafe class CoreImagePaletteUtil
    {
        static readonly Dictionary<string, System.IntPtr> palettes = new Dictionary<string, System.IntPtr>();

        public static string GenerateImagePalette(DrawImageCoreCanvas canvas, string formatJson, float width, float height)
        {
            string id = System.Guid.NewGuid().ToString("N");
            palettes[id] = (System.IntPtr)KDEngine.GenerateImagePalette(new ImageCanvasAdapter { Canvas = canvas }, formatJson, width, height);
            return id;
        }

        public static KDImageResult Draw(string kdJson, string formatJson, string imagePaletteId)
        {
            KDOption*[] options = KDEngine.Draw((KDPalette*)palettes[imagePaletteId], kdJson, formatJson, out KDGraph.KRectangle frame);
            return new KDImageResult
            {
                Options = new ArrayList(CorePaletteUtil.ToOptions(options)),
                Frame = new KDSDKRect { left = frame.left, top = frame.top, right = frame.right, bottom = frame.bottom },
            };
        }

        public static void DeleteImagePalette(string imagePaletteId)
        {
            if (palettes.TryGetValue(imagePaletteId, out System.IntPtr palette))
            {
                palettes.Remove(imagePaletteId);
                KDEngine.DeletePalette((KDPalette*)palette);
            }
        }
    }
}
