namespace RalteTec.WpfForm.ViewModels
{
    /// <summary>
    /// A row of the work-folder manager: the folder's place in the list, its ID, name, path, file
    /// count and whether its path still exists (IsValid, 1 or 0).
    /// </summary>
    public class LocalFolderItemView
    {
        public int Index { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string FolderPath { get; set; }
        public int FileCount { get; set; }
        public int IsValid { get; set; }
    }
}
