using System;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.Folder
{
    public partial class Folder
    {
        /// <summary>
        /// 由文件内容生成SMILES和缩略图（base64）写入LocalFile
        /// </summary>
        public void UpdatePicAndSmiles(string folder, string file)
        {
            // Only the file name part is kept, so a full path, as passed by ReCreatePicAndSmiles,
            // works as well as a bare name.
            string fileName = Path.GetFileName(file);
            var fileModel = FileCommonTool.GetFileContentJsonModel(Path.Combine(folder, fileName), false);
            // An unreadable file or a nonzero Code leaves the stored SMILES and thumbnail as they
            // were.
            if (fileModel == null || fileModel.Code != 0)
            {
                return;
            }
            IntPtr smilesPtr = KDDataLibUtil.ConvertKDJson2Smiles(fileModel.KDJson);
            var smilesModel = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(smilesPtr));
            // The native buffer is freed once the string has been copied out of it.
            Marshal.FreeHGlobal(smilesPtr);

            Directory.CreateDirectory(PathConfig.KdxTempPath);
            string png = PaleeteImageGeneric.GetThumailImage(PathConfig.KdxTempPath, fileModel.KDJson, KDPaletteUtil.GetFormatValue(""),
                new System.Windows.Size(90, 90), ExportFactory.ExportType.PNG);
            string thumbNail = "";
            if (!string.IsNullOrEmpty(png) && File.Exists(png))
            {
                thumbNail = "data:image/png;base64," + Convert.ToBase64String(File.ReadAllBytes(png));
                File.Delete(png);
            }

            var row = new LocalFileMangeImpl().GetLocalFileModel(folder, fileName);
            // A failed conversion stores an empty SMILES rather than keeping the old one.
            row.Smiles = smilesModel?.Code == 0 ? smilesModel.Smiles : "";
            row.ThumbNail = thumbNail;
            new LocalFileDBImpl().Update_Info(KDSqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB), row);
        }

        /// <summary>
        /// 重新生成文件夹中所有文件的SMILES和缩略图
        /// </summary>
        public void ReCreatePicAndSmiles(string folder)
        {
            foreach (string file in GetAllSupportedFilesInFolder(folder))
            {
                try
                {
                    UpdatePicAndSmiles(folder, file);
                }
                catch (Exception ex)
                {
                    // A failing file is logged, and the rest of the folder is still processed.
                    KDLogger.Error("Folder", "ReCreatePicAndSmiles", ex);
                }
            }
        }
    }
}
