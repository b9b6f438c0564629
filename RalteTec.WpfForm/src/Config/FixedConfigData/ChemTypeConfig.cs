using System.Collections.Generic;

namespace RalteTec.WpfForm.Config.FixedConfigData
{
    public class ChemTypeConfig
    {
        /// <summary>
        /// RalteTecFile
        /// </summary>
        public static string King => "king";
        /// <summary>
        /// Mol-2000
        /// </summary>
        public static string Mol2000 => "mol2000";
        /// <summary>
        /// Mol-3000
        /// </summary>
        public static string Mol3000 => "mol3000";
        /// <summary>
        /// Cdx
        /// </summary>
        public static string Cdx => "cdx";
        /// <summary>
        /// Bitmap
        /// </summary>
        public static string Kdx => "kdx";

        /// <summary>
        /// 扩展名列表
        /// </summary>
        /// <value>The file extension dic.</value>
        public static Dictionary<string, string> FileExtensionDic => new Dictionary<string, string>
        {
            { King ,"king"},
            { Mol2000,"mol"},
            { Mol3000,"mol"},
            { Cdx,"cdx"},
            { Kdx,"kdx"},
        };
    }
}
