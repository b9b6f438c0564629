/*
 * Static checks on file names before they are used locally or in the cloud: forbidden characters,
 * length bounds from FileManageLimitDataConfig, and a server-side duplicate check reached through
 * LocalFileHelper. It also builds backup file names by joining the work folder name and the file
 * name with a hyphen.
 */
using RalteTec.WpfForm.FetchData;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace RalteTec.WpfForm.Logic
{
    class FileNameLogic
    {
        ///检查文件命名是否是合法的
        public static bool CheckFileNameIsValid(string fileName)
        {
            bool valid = true;
            // Any one of ? " / \ < > * | or : makes the name invalid, so "a:b.txt" gives false; a
            // null name makes Regex.IsMatch throw.
            string regexStr = @"[?""/\\<>*|:]";
            if (Regex.IsMatch(fileName, regexStr))
            {
                valid = false;
            }

            return valid;
        }


        ///检查文件命名是否大于最大长度
        public static bool CheckLocalFileNameMaxLength(string fileName)
        {
            // Both bounds are inclusive, and a null name throws on Length.
            return fileName.Length <= FileManageLimitDataConfig.MaxLocalFileNameLength && fileName.Length >= FileManageLimitDataConfig.MinFileNameLength;
        }
        public static bool CheckCloudFileNameMaxLength(string fileName)
        {
            return fileName.Length <= FileManageLimitDataConfig.MaxCloudFileNameLength && fileName.Length >= FileManageLimitDataConfig.MinFileNameLength;
        }

        ///检查文件名重复
        public async static Task<bool> CheckCloudFileNameRepeat(string newFullFileName, string fileName)
        {
            // An unchanged name is never reported as a duplicate, and no request is sent for it.
            if (fileName == newFullFileName)
            {

                return false;
            }
            FolderFileExtModel isRepeatedModel = null;
            HttpResponse httpResponse;
            NetBean<FolderFileExtModel> netBean;
            (httpResponse, netBean, isRepeatedModel) = await LocalFileHelper.CheckRepeatByFileNameUrl(newFullFileName);
            // A duplicate is reported only when the request succeeded, the NetBean is ok and the
            // model says IsRepeat == 1; any failed or empty answer counts as "not a duplicate".
            if (httpResponse.IsSuccess && netBean.IsOk())
            {
                if (isRepeatedModel != null && isRepeatedModel.IsRepeat == 1)
                {
                    return true;
                }
            }

            return false;
        }

        ///检查过滤文件名是否大于最大长度
        public static bool CheckFileNameFilterStringMaxLength(string fileNameFilterString)
        {

            return fileNameFilterString.Length <= FileManageLimitDataConfig.MaxFileNameFilterStringMaxLength;
        }



        //生成一个新的备份文件名称
        public static string GenericNewBackupFileName(string workFolderName, string fileName)
        {
            // For example "Work" and "a.txt" give "Work-a.txt"; the inputs are not checked or
            // trimmed.
            StringBuilder backupFileNameBuilder = new StringBuilder();
            backupFileNameBuilder.Append(workFolderName).Append('-').Append(fileName);
            return backupFileNameBuilder.ToString();
        }
                                                                                          

    }
}
