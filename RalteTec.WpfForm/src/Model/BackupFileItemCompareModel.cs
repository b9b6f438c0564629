/*
 * Holds one row of a side-by-side comparison of two backup files: a shared FileName, a checkbox
 * flag for each side, and File1* and File2* property groups that describe each file and its sync
 * state. Only FileName, File1Checked and File2Checked raise PropertyChanged, so UI bound to any
 * other property won't refresh after it changes. Members marked with Newtonsoft's JsonIgnore are
 * left out when a row is serialized with Json.NET.
 */
using System;
using System.ComponentModel;
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Internal to this assembly; it implements INotifyPropertyChanged so WPF bindings can track
    /// the name and the two checkbox flags.
    /// </summary>
    class BackupFileItemCompareModel : INotifyPropertyChanged
    {
        //文件名称
        private bool file1Checked=false;
        private bool file2Checked=false;
        /// <summary>
        /// Starts as an empty string rather than null, so FileName reads "" until it is assigned.
        /// </summary>
        private string fileName = "";
        //手动添加的构造函数
        public BackupFileItemCompareModel()
        {

        }
        //文件名称
        public string FileName
        {
            get { return fileName; }
            set
            {
                // The comparison only guards the store. The notification below runs on every set,
                // so assigning the same name again still raises "FileName" to bound views.
                if (fileName != value)
                {
                    fileName = value;

                }
                NotifyPropertyChanged("FileName");
            }
        }



        //复制过来的就是属性，直接就赋值
        public bool File1Checked
        {
            get { return file1Checked; }
            set
            {
                // As with FileName, the event fires even when the flag is unchanged, so re-ticking
                // an already ticked box still notifies listeners.
                if (file1Checked != value)
                {
                    file1Checked = value;
                }
                NotifyPropertyChanged("File1Checked");
            }
        }

        public bool File2Checked
        {
            get { return file2Checked; }
            set
            {
                // Same pattern as File1Checked, for the second file's checkbox.
                if (file2Checked != value)
                {
                    file2Checked = value;
                }
                NotifyPropertyChanged("File2Checked");
            }
        }


        #region 备份文件1数据属性
        /// <summary>
        /// 备份文件主键ID
        /// </summary>
        public long File1Id { get; set; }
        /// <summary>
        /// 备份文件的（最后一级）文件夹名称
        /// </summary>
        public string File1WorkFolderName { get; set; }
        /// <summary>
        /// 备份文件大小因该是单位为K的字符
        /// </summary>
        public string File1Size { get; set; }
        /// <summary>
        /// 备份文件缩略图转换成Base64的字符串
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string File1ImageBase64String { get; set; }

        /// <summary>
        /// 备份文件的拼音
        /// </summary>
        public string File1NamePinYin { get; set; }
        /// <summary>
        /// 备份文件在本地的路径
        /// </summary>
        public string File1FolderPath { get; set; }
        /// <summary>
        /// 备份文件数据库中的图形数据
        /// </summary>
        public string File1Smiles { get; set; }
        /// <summary>
        /// 备份文件的修改时间
        /// </summary>
        public DateTime File1ModifyTime { get; set; }
        /// <summary>
        /// 备份文件的后缀名 因为文件的备份中所有文件的后缀名都相等，暂时定义为1
        /// </summary>
        public string File1Extension { get; set; }
        /// <summary>
        /// 备份文件的同步状态
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int File1BackupState { get; set; }
        /// <summary>
        /// 备份文件同步的错误信息
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string File1BackupErrorMessage { get; set; }
        #endregion

        #region 备份文件2数据属性
        /// <summary>
        /// 备份文件主键ID
        /// </summary>
        public long File2Id { get; set; }
        /// <summary>
        /// 备份文件大小因该是单位为K的字符
        /// </summary>
        public string File2Size { get; set; }
        /// <summary>
        /// 备份文件的（最后一级）文件夹名称
        /// </summary>
        public string File2WorkFolderName { get; set; }
        /// <summary>
        /// 备份文件的拼音
        /// </summary>
        public string File2NamePinYin { get; set; }
        /// <summary>
        /// 备份文件在本地的路径
        /// </summary>
        public string File2FolderPath { get; set; }
        /// <summary>
        /// 备份文件数据库中的图形数据
        /// </summary>
        public string File2Smiles { get; set; }
        /// <summary>
        /// 备份文件的上传到OSS的Id值
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string File2PictureOSSId { get; set; }
        /// <summary>
        /// 备份文件的修改时间
        /// </summary>
        public string File2ModifyTime { get; set; }
        /// <summary>
        /// 备份文件的后缀名 因为文件的备份中所有文件的后缀名都相等，暂时定义为1
        /// </summary>
        public string File2Extension { get; set; }
        /// <summary>
        /// 备份文件的同步状态
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int File2BackupState { get; set; }
        /// <summary>
        /// 备份文件同步的错误信息
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string File2BackupErrorMessage { get; set; }
        #endregion


        #region 定义INotifypropertyChanged 相关方法
        /// <summary>
        /// Bindings subscribe here, and the event is raised only for the three properties above.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passing null or no handler is harmless: with no subscriber nothing is raised. The names
        /// are literal strings, so renaming a property means changing its literal too.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));

            }
        }

        #endregion
    }
}
