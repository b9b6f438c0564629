using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Enums;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 化学分子式数值集合
    /// </summary>
    public class KDChemAbundance
    {
        /// <summary>
        /// 化学式
        /// </summary>
        public string formula { get; set; }
        /// <summary>
        /// 不成对电子数，自由基
        /// </summary>
        public int radicalCount { get; set; }
        /// <summary>
        /// 电荷
        /// </summary>
        public int charge { get; set; }
        /// <summary>
        /// 精确质量
        /// </summary>
        public double exactMass { get; set; }
        /// <summary>
        /// 分子量
        /// </summary>
        public double molWt { get; set; }
        /// <summary>
        /// 质荷比
        /// </summary>
        public List<GChemMzPercent> mzPercent { get; set; }
        /// <summary>
        /// 原子分析
        /// </summary>
        public List<GChemEleAnal> eleAnal { get; set; }
    }
    /// <summary>
    /// 质荷比 二元集合
    /// </summary>
    public class GChemMzPercent
    {
        /// <summary>
        /// One peak: mz is the mass-to-charge value and percent is its share. No range or scale is
        /// checked here.
        /// </summary>
        public double mz { get; set; }
        public double percent { get; set; }
    }
    /// <summary>
    /// 原子分析 二元集合
    /// </summary>
    public class GChemEleAnal
    {
        /// <summary>
        /// An element name with its share of the composition as a double; nothing here forces the
        /// shares to add up to a total.
        /// </summary>
        public string eleName { get; set; }
        public double percent { get; set; }
    }
}
