/*
 * Checks whether a chem file can be loaded by FileCommonTool with a success code.
 */
using RalteTec.Model;

namespace RalteTec.WpfForm.PublicClass
{
    internal static class ChemCommonHelpTool
    {
        /// <summary>
        /// 检查Chem文件是否是正确的
        /// </summary>
        /// <param name="fileFullPath">文件路径</param>
        /// <returns>检查结果</returns>
        public static bool CheckChemFileIsCorrect(string fileFullPath, bool isOle = false)
        {
            // Returns true only when the loaded model's Code is 0. Any exception while reading the
            // file yields false instead of propagating.
            bool result = false;
            try
            {
                var fileModel = FileCommonTool.GetFileContentJsonModel(fileFullPath, isOle);
                if (fileModel.Code == 0)
                {
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
