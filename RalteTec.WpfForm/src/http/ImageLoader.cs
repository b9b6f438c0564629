/*
 * Sets WPF Image sources from absolute URIs. Paths that do not start with "http" are treated as
 * cloud image ids and formatted into UrlConfig.CloudImageDownloadUrl. loadOSSID then loads the
 * result, while GetOSSIDUrl only returns the address.
 */
using RalteTec.Config;
using System; 
using System.Windows.Controls; 
using System.Windows.Media.Imaging;
using RalteTec.Common;
using System.Net.Http;
using System.Windows;
using System.Windows.Media;

namespace RalteTec.WpfForm.http
{
    public class ImageLoader
    {
        public static void load(Image imgView, string path)
        {

            // A relative or malformed path throws UriFormatException from the Uri constructor,
            // which is not caught here.
            var source = new BitmapImage(new Uri(path, UriKind.Absolute));
            imgView.Source = source;
        }


        public static void loadOSSID(Image imgView, string path)
        {
            // The "http" test also covers https addresses; anything else, such as a bare id,
            // becomes the first format argument of the template.
            if (!path.StartsWith("http"))
            {
                path = string.Format(UrlConfig.CloudImageDownloadUrl, path);
            }
            try
            {
                // Errors from BitmapFrame.Create are swallowed, leaving the Image with its
                // previous source.
                BitmapFrame bitmap = BitmapFrame.Create(new Uri(path, UriKind.Absolute), BitmapCreateOptions.None, BitmapCacheOption.Default);
                // Both helpers run at once, not when the event fires, and they return null, so no
                // handler is attached. BitmapFrameCompleted sets the image source right away.
                bitmap.DownloadCompleted += BitmapFrameCompleted(bitmap, null, imgView); 
                bitmap.DownloadFailed += BitmapFrameFailed(bitmap, imgView) ;
            }
            catch (System.Exception e)
            {
            }
          
        }

        private static EventHandler<ExceptionEventArgs> BitmapFrameFailed(BitmapFrame bitmap, Image imgView)
        {
            return null;
        }
 
        private static EventHandler BitmapFrameCompleted(object sender,EventArgs e,Image imgView)
        {
            BitmapFrame downloadImageFile = (BitmapFrame)sender;
            imgView.Source = downloadImageFile;

            return null;
        }

        public static string GetOSSIDUrl(string path)
        {
            string result = path;

            if (!path.StartsWith("http"))
            {
                result = string.Format(UrlConfig.CloudImageDownloadUrl, path);
            } 
            return result;
        }
    }
}
