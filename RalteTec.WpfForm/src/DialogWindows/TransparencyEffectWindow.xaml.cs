/*
 * Declares the delegate type used to report a newly chosen WPF colour, passing the sender and the
 * new Color value.
 */
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.PublicClass;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Image = System.Windows.Controls.Image;
using WpfPoint = System.Windows.Point;

namespace RalteTec.WpfForm.DialogWindows
{
    public delegate void ColorChangedHandler(object sender, System.Windows.Media.Color newColor);
}
