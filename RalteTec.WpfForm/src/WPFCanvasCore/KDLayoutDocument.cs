using AvalonDock.Layout;

namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// A document tab of the main window: the palette it shows, and EditStar, "*" while the
    /// drawing has unsaved changes.
    /// </summary>
    public class KDLayoutDocument : LayoutDocument
    {
        public PaletteWrapper PaletteWrapper { get; set; }

        private string editStar;

        public string EditStar
        {
            get { return editStar; }
            set { editStar = value; OnPropertyChanged(nameof(EditStar)); }
        }
    }
}
