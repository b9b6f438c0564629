// Stand-in for CaptureScreen.exe, the screen-capture program that 002 starts
// (MainWindow.Toolbar.cs) before structure recognition. No region is picked: it captures the whole
// screen, writes it as PNG to the path given as its argument, and exits.
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CaptureScreen
{
    static class Program
    {
        static void Main(string[] args)
        {
            Rectangle screen = SystemInformation.VirtualScreen;
            using (Bitmap bitmap = new Bitmap(screen.Width, screen.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.CopyFromScreen(screen.Location, Point.Empty, screen.Size);
                }
                // the caller hands the path unquoted, so a path with spaces arrives in parts
                bitmap.Save(string.Join(" ", args), ImageFormat.Png);
            }
        }
    }
}
