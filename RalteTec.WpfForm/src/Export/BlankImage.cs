/*
 * Writes a transparent PNG of the given size to filePath and returns whatever
 * ExportImgs.ImgToBase64 gives for that file; Draw and SetBackgroud take their arguments but draw
 * nothing, so nothing passed to them reaches the file.
 */
using TalleFen;
using System;
using System.Collections;
using System.Windows.Media;
using System.Drawing.Imaging;
using System.Drawing;

namespace RalteTec.WpfForm.Export
{
    public class BlankImage : IExportFactory
    {
        public string Close(System.Windows.Size size, int dpi, string filePath,int type)
        {
            try
            {
                // Width and height are cut to whole pixels; a new Bitmap starts with every pixel
                // transparent, so the saved PNG is empty.
                System.Drawing.Bitmap img = new System.Drawing.Bitmap((int)size.Width, (int)size.Height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
                g.Save();
                g.Dispose();
                img.MakeTransparent(System.Drawing.Color.Transparent);
                img.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);
                return ExportImgs.ImgToBase64(filePath);
            }catch(Exception ex)
            {
                return "";
            }
           
          
        }

        public void Draw(System.Windows.Size s, ArrayList os, bool drawMask)
        {

        }

        public void SetBackgroud(System.Windows.Media.Brush brush)
        {

        }
    }
}
