/*
 * Carries a file id with its new name and extension; the only constructor sets all three, so
 * callers must supply them.
 */
namespace RalteTec.WpfForm.Model
{
    public class FileRenameModel
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }

        public FileRenameModel(string id, string fileName, string fileExtension)
        {
            Id = id;
            FileName = fileName;
            FileExtension = fileExtension;
        }
    }
}
