/*
 * Stores and loads the UI and install language choice as indented JSON in the file at
 * PathConfig.LanguageConfigFilePath. Loading creates an empty file if none exists. An empty or
 * null-valued file deserializes to null and falls back to "1" for both settings, so
 * GetLanguageFromConfigFile never returns null.
 */
using RalteTec.WpfForm.Model;

using Newtonsoft.Json;

using RalteTec.Config;

using RalteTec.Common;

using System.IO;



namespace RalteTec.WpfForm.Logic

{

    public static class LanguageLogic

    {

        public static void SetLanguageConfig(LanguageConfigModel languageConfig)

        {

            // Only these two properties are copied from the argument into the object that is
            // serialized.
            var model = new LanguageConfigModel()

            {

                UILanguage = languageConfig.UILanguage,

                InstallLanguage = languageConfig.InstallLanguage
            };

            var jsonString = JsonConvert.SerializeObject(model, Formatting.Indented);



            WriteLanguageDataToFile(jsonString);

        }

        public static LanguageConfigModel GetLanguageFromConfigFile()

        {

            if (!File.Exists(PathConfig.LanguageConfigFilePath))

            {

                File.Create(PathConfig.LanguageConfigFilePath).Close();

            }



            var jsonString = TextFileHelper.ReadFile(PathConfig.LanguageConfigFilePath);

            var model = JsonConvert.DeserializeObject<LanguageConfigModel>(jsonString);

            // A freshly created empty file yields null here, so first-run callers get the default
            // model rather than null.
            if (model == null)

            {

                model = new LanguageConfigModel()

                {

                    UILanguage = "1",

                    InstallLanguage = "1"

                };

            }



            return model;

        }

        public static void WriteLanguageDataToFile(string jsonString)

        {

            TextFileHelper.WriteFile(PathConfig.LanguageConfigFilePath, jsonString);

        }

    }

}
