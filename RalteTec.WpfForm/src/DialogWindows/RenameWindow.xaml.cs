/*
 * Asks for a new name for a local or cloud file, keeping the extension fixed and showing any
 * problem in a text block instead of closing. The constructors split the name into an editable
 * base and a lower-cased extension and set the length limit. The confirm handler checks validity,
 * a caller-supplied duplicate check, length and, for cloud files only, a remote duplicate check.
 * Only after all of these pass does it store NewFileName and return true.
 */
using System.IO;
using System.Windows;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// 文件名重命名窗口
    /// </summary>
    public partial class RenameWindow
    {
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        public event DataCheckHandler FileNameRepeatCheck;

        /// <summary>
        /// 获取新名
        /// </summary>
        public string NewFileName { get; private set; }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 是否是云文件
        /// </summary>
        private readonly bool IsCloudFile;

        /// <summary>
        /// constructor
        /// </summary>
        public RenameWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 窗口加载后触发
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnContentRendered(System.EventArgs e)
        {
            // Focusing and selecting the whole base name after rendering lets the user type over
            // it at once.
            base.OnContentRendered(e);
            this.txtNewFileName.SetFocus();
            this.txtNewFileName.SelectAll();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fileNameWithoutExtension">不带后缀的名称</param>
        /// <param name="filePath">文件路径</param>
        /// <param name="fileExtension">后缀</param>
        /// <param name="isCloud">是否是云文件</param>
        public RenameWindow(string fileNameWithoutExtension, string filePath, string fileExtension, bool isCloud = false) : this()
        {
            this.txtNewFileName.Text = fileNameWithoutExtension;
            // The extension is lower-cased here, so "Report.PDF" ends up as "Report.pdf".
            this.txtExtension.Content = fileExtension.ToLower();
            this.IsCloudFile = isCloud;
            this.FilePath = filePath;

            // TextBox.MaxLength only limits typing, so TxtNewFileName_TextChanged also cuts text
            // that is set by code.
            var maxFileNameLength = IsCloudFile ? PublicClass.FileManageLimitDataConfig.MaxCloudFileNameLength : PublicClass.FileManageLimitDataConfig.MaxLocalFileNameLength;
            this.txtNewFileName.MaxLength = maxFileNameLength;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fileName">fileName</param>
        /// <param name="isCloud">是否是云文件</param>
        public RenameWindow(string fileName, bool isCloud = false) : this(Path.GetFileNameWithoutExtension(fileName), null, Path.GetExtension(fileName), isCloud)
        {
            // Only this constructor sets FileName, which BtnSure_Click passes to the cloud
            // duplicate check; the other constructors leave it null, and this one leaves FilePath
            // null.
            this.FileName = fileName;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fileName">fileName</param>
        /// <param name="filePath">文件路径</param>
        /// <param name="isCloud">是否是云文件</param>
        public RenameWindow(string fileName, string filePath, bool isCloud = false) : this(Path.GetFileNameWithoutExtension(fileName), filePath, Path.GetExtension(fileName), isCloud)
        {
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each failed check writes a message and returns with the window still open.
        /// </summary>
        private async void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            var fileName = this.txtNewFileName.Text;
            var extensionName = this.txtExtension.Content.ToString();

            // Trim works on the combined name, so spaces before the extension stay and only the
            // outer ends are cut.
            var newFullFileName = (fileName + extensionName).Trim();

            // Validity is checked on the base name typed by the user, without the extension.
            if (!Logic.FileNameLogic.CheckFileNameIsValid(fileName))
            {
                this.txtHaveSameName.Text = this.FindResource("renWindowFileNameIsInValid").ToString();
                return;
            }

            // 检查名称是否重复
            var fileRepeat = false;
            // With no handler attached, no local duplicate is reported.
            if (this.FileNameRepeatCheck != null && this.FileNameRepeatCheck(newFullFileName, this.FilePath))
            {
                fileRepeat = true;
                this.txtHaveSameName.Text = this.FindResource("renWindowFileNameRepeat").ToString();
            }

            if (fileRepeat)
            {
                return;
            }

            var isNameLengthOk = this.IsCloudFile ? Logic.FileNameLogic.CheckCloudFileNameMaxLength(fileName) :
                Logic.FileNameLogic.CheckLocalFileNameMaxLength(fileName);
            if (!isNameLengthOk)
            {
                this.txtHaveSameName.Text = this.FindResource("renWindowFileNameLength").ToString();
                return;
            }

            // 检查云端是否重复
            var isRepeatedCloudFile = this.IsCloudFile;
            if (isRepeatedCloudFile)
            {
                // Awaited inside the UI event handler, so the window stays responsive while the
                // cloud is queried.
                isRepeatedCloudFile = await Logic.FileNameLogic.CheckCloudFileNameRepeat(newFullFileName, this.FileName);
            }

            if (isRepeatedCloudFile)
            {
                this.txtHaveSameName.Text = this.FindResource("renWindowFileNameRepeatNoFolder").ToString();
            }
            else
            {
                this.NewFileName = newFullFileName;

                this.DialogResult = true;
                this.Close();
            }
        }

        private void TxtNewFileName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Any edit clears the previous error message.
            this.txtHaveSameName.Text = "";

            var maxFileNameLength = IsCloudFile ? PublicClass.FileManageLimitDataConfig.MaxCloudFileNameLength : PublicClass.FileManageLimitDataConfig.MaxLocalFileNameLength;
            if (this.txtNewFileName.Text.Length > maxFileNameLength)
            {
                // Assigning the shortened text raises TextChanged again, which then finds it
                // within the limit.
                this.txtNewFileName.Text = this.txtNewFileName.Text.Substring(0, maxFileNameLength);
            }
        }
    }
}
