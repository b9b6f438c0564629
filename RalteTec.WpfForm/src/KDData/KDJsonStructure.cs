/*
 * Plain data holder for a structure result: an error code and message plus Smiles, Formula,
 * Content, a KDJson payload and a numeric Type.
 */
using System;
using System.Data.SQLite;
using RalteTec.Common;
using RalteTec.Config;


namespace RalteTec.WpfForm.KDData
{
    public class KDJsonStructure
    {
        /// <summary>
        /// Error Code
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// Error Information
        /// </summary>
        public string ErrorInfo { get; set; }
        public string Smiles { get; set; }
        public string Formula { get; set; }
        public string Content { get; set; }

        public string KDJson { get; set; }
        public int Type { get; set; }
    }
}
