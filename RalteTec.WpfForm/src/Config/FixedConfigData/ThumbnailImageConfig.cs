namespace RalteTec.WpfForm.Config.FixedConfigData
{
    public class ThumbnailImageConfig
    {
        /// <summary>
        /// 缩略图最小宽度
        /// </summary> 
        public static double MinWidth => 120d;

        /// <summary>
        /// 缩略图最小高度
        /// </summary> 
        public static double MinHeight => 120d;
    }
}
