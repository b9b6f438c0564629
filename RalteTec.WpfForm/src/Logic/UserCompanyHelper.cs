/*
 * Stores a UserGroupModel as plain JSON in its own file, unlike the encrypted user config.
 * ReadUserGroup returns null for an empty file. ClearUserGroup, which
 * UserAccountMemoryHelper.LoginOut calls, writes serialized null, and that text parses back to
 * null.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;

namespace RalteTec.WpfForm.Logic
{
    class UserCompanyHelper
    {
        //写入User配置文件
        public static void SaveUserGroup(UserGroupModel userConfig)
        {
            string config = JsonConvert.SerializeObject(userConfig);
            TextFileHelper.WriteFile(PathConfig.UserGroupConfigPath, config);
        }

        public static void ClearUserGroup()
        {
            UserGroupModel userConfig = ReadUserGroup();
            if (userConfig == null)
            {
                userConfig = new UserGroupModel();
            }
            SaveUserGroup(null);
        }

        //读取User配置文件
        public static UserGroupModel ReadUserGroup()
        {
            string getContent = TextFileHelper.ReadFile(PathConfig.UserGroupConfigPath);
            if (!string.IsNullOrEmpty(getContent))
            {
                if (!string.IsNullOrEmpty(getContent))
                {
                    // Malformed JSON makes JsonConvert throw here, and nothing in this method
                    // catches it.
                    return JsonConvert.DeserializeObject<UserGroupModel>(getContent);
                }
            }
            return null;
        }
    }
}
