namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 标识文件夹中的文件的附加属性
    /// </summary>
    public class FolderFileExtModel
    {
        /// <summary>
        /// 是否重复,0no ,大于0为重复数字
        /// </summary>
        public int? IsRepeat { get; set; } = 0;
        /// <summary>
        /// 重命名的名称
        /// </summary>
        public string ReFileName { get; set; } = "";
    }
}
