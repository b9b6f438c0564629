namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A row of the start page's recent-file list (type, name, path, date).
    /// </summary>
    public partial class RecentFileListItem : RecentFileItemBase
    {
        public RecentFileListItem()
        {
            InitializeComponent();
        }
    }
}
