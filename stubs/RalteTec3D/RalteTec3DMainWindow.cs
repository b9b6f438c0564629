// Stand-in for RalteTec3D.RalteTec3DMainWindow, the maker's separate 3D structure viewer. A 3D
// renderer is not rebuilt here: the window opens and names what it was given (atoms and bonds of
// the 3D model), and draws nothing.
using RalteTec.Model;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec3D
{
    public class RalteTec3DMainWindow : Window
    {
        private readonly TextBlock text = new TextBlock { Margin = new Thickness(12), TextWrapping = TextWrapping.Wrap };

        public RalteTec3DMainWindow()
        {
            Title = "3D";
            Width = 480;
            Height = 360;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = text;
        }

        /// <summary>
        /// Shows the window for the given 3D model.
        /// </summary>
        public void Show3DView(ThreeDJsonModel model)
        {
            int atoms = model?.Nodes?.Count ?? 0;
            int bonds = model?.Bonds?.Count ?? 0;
            text.Text = "3D view not available in this build: " + atoms + " atoms, " + bonds + " bonds.";
            Show();
        }
    }
}
