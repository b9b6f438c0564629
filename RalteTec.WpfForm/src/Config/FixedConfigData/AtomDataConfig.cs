/*
 * Holds the file names of the atom, superatom and template SQLite-style databases, the table names
 * read from them, and the older atom database file names.
 */
using System.Collections.Generic;

namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    /// Every access to OldAtomDbList builds a new list, so a caller that changes its copy does not
    /// affect other callers.
    /// </summary>
    public class AtomDataConfig
    {
        /// <summary>
        /// 超级原子数据库文件名
        /// </summary>
        public static string SupDBFileName => "RalteTecSUP_V22.3.db";
        /// <summary>
        /// 原子数据库的表名
        /// </summary>
        public const string AtomTableName = "GAtom";
        /// <summary>
        /// 超级原子数据库的表名
        /// </summary>
        public const string SupTableName = "GSGroupModel";

        /// <summary>
        /// 数据库文件名
        /// </summary>
        public static string AtomDBFileName => "AtomDB_V4.5.db";

        /// <summary>
        /// 数据库文件名
        /// </summary>
        public static string TemplateDBFileName => "KDTemplate_V1.0.0.db";

        /// <summary>
        /// 旧数据文件列表
        /// </summary>
        public static List<string> OldAtomDbList => new List<string>
        {
            "AtomDB_V4.4.db",
            "AtomDB_V4.3.db",
            "AtomDB_V4.2.db",
            "GatomDBV190606.db",
        };
    }
}
