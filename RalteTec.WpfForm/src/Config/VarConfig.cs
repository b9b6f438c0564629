/*
 * Process-wide mutable settings shared through static properties. There is no locking, so
 * concurrent writers from different threads are not coordinated.
 */
using RalteTec.WpfForm.Enums;
using TalleFen;
using System.Collections.Generic;

namespace RalteTec.WpfForm.Config
{
    /// <summary>
    /// 变量
    /// </summary>
    public static class VarConfig
    {
        /// <summary>
        /// 是否是debug模式
        /// </summary>
        public static bool IsDebugMode { get; set; } = true;

        /// <summary>
        /// 上一次设置页设置过的内容
        /// </summary>
        public static GFormatValue LastSettedFormatValue { get; set; }

        /// <summary>
        /// Until it is assigned, this holds the enum's zero value.
        /// </summary>
        public static PaletteColorMode CurrentColorMode { get; set; }

        /// <summary>
        /// 是否显示debug按钮
        /// </summary>
        public static bool IsShowDebugButton { get; set; } = true;

        /// <summary>
        /// Starts as false, with an empty path next to it.
        /// </summary>
        public static bool KdxSaving { get; set; } = false;

        public static string KdxOrignalImagePath { get; set; } = string.Empty;

        /// <summary>
        /// Starts at 1.
        /// </summary>
        public static int PaletteCShowStyle { get; set; } = 1;

        /// <summary>
        /// Both flags start false.
        /// </summary>
        public static bool CanDrawRulerLine { get; set; }= false;
        public static bool CanDrawGridLine { get; set; }= false;
        public static bool ISJS { get; set; } = false;

        /// <summary>
        /// A single shared dictionary; writes from one caller are seen by all.
        /// </summary>
        public static Dictionary<string, string> TagTitleConfigDic = new Dictionary<string, string>();

    }

}
