/*
 * Reads and writes the auto-login settings kept as JSON text in the file at
 * PathConfig.LoginConfigFilePath. ClearAutoLoginData only builds the JSON for a cleared record
 * (auto login off, empty credentials, current local time). A caller has to pass that string to
 * WriteAutoLoginDataToFile to store it.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace RalteTec.WpfForm.Logic
{
    public class LoginLogic
    {

        public static String ClearAutoLoginData()
        {
            return JsonConvert.SerializeObject(new AutoLoginModel() {
                AutoLogin = false,
                LoginName="",
                Password="",
                Suffix="",
                ServerDatetime="",
                LoginDatetime=DateTime.Now
            }, Newtonsoft.Json.Formatting.Indented);

        }


        public static AutoLoginModel GetAutoLoginDataFromConfigFile()
        {
            //不存在则自动创建文件
            if (!System.IO.File.Exists(PathConfig.LoginConfigFilePath))
            {
                // Close releases the handle File.Create opened, so the read below can open the
                // new, empty file.
                System.IO.File.Create(PathConfig.LoginConfigFilePath).Close();
            }

            return JsonConvert.DeserializeObject<AutoLoginModel>(TextFileHelper.ReadFile(PathConfig.LoginConfigFilePath));
        }

        public static void WriteAutoLoginDataToFile(string jsonString)
        {
            TextFileHelper.WriteFile(PathConfig.LoginConfigFilePath, jsonString);
        }




    }
}
