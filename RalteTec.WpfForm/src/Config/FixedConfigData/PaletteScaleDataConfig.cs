using System.Collections.Generic;

namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    /// 画板比例相关配置常量
    /// </summary>
    internal class PaletteScaleDataConfig
    {
        /// <summary>
        /// 画板大小比数据源 百分比
        /// </summary>
        public static List<int> PaletteScaleSource => new List<int>
        {
            10,
            25,
            50,
            75,
            100,
            150,
            200,
            400,
        };

        /// <summary>
        /// 最大值
        /// </summary>
        public const float MaxScaleValue = 4.0f;

        /// <summary>
        /// 最小值
        /// </summary>
        public const float MinScaleValue = 0.1f;

        /// <summary>
        /// 每次ZoomIn ZoomOut 使用缩放比例的步长
        /// </summary>
        public const float ScaleStep = 0.2f;
    }
}
