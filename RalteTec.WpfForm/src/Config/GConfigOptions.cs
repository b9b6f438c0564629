/*
 * Shared options for touch-based selection and its colours and scale limits. All of them are
 * public static fields, not constants, so any code can change them at run time and every reader
 * sees the change.
 */
namespace RalteTec.WpfForm.Config
{
    /// <summary>
    /// 原子/基团选取方式参数配置
    /// </summary>
    public static class GConfigOptions
    {
        //触摸点触摸范围
        public static float TOUCH_PADDING = 10F;
        //选择环绕线宽度
        public static float SELECTED_BG_WIDTH = 8F;
        // 选中样式的前端色彩(旧的)
        public static string SELECT_COLOR = "#7a38c5f9";
        //错误样式的前端色彩
        public static string ERROR_COLOR = "#d5ff4e51";
        //选择框颜色
        public static string SELECT_AREA = "#33ff0000";
        //选择框颜色描边
        public static string SELECT_AREA_STROKE = "#AAff0000";
        //最大缩放比例
        public static float MaxScale = 4f;
        //最小缩放比例
        public static float MinScale = 0.1f;
        /// <summary>
        /// Holds the same 0.1 as MinScale, but in a separate field; changing one leaves the other
        /// unchanged.
        /// </summary>
        public static float ScaleOffset = 0.1f;
    }
}
