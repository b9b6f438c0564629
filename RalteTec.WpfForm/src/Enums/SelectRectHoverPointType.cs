namespace RalteTec.WpfForm.Enums
{
    /// <summary>
    /// 选择矩形悬停点类型
    /// </summary>
    public enum SelectRectHoverPointType
    {
        /// <summary>
        /// none
        /// </summary>
        None = -1,
        /// <summary>
        /// 旋转
        /// </summary>
        Rotate,
        /// <summary>
        /// 伸缩左上角
        /// </summary>
        RectLeftTop,
        /// <summary>
        /// 伸缩上中
        /// </summary>
        RectTopCenter,
        /// <summary>
        /// 伸缩右上角
        /// </summary>
        RectRightTop,
        /// <summary>
        /// 伸缩左中
        /// </summary>
        RectLeftMiddle,
        /// <summary>
        /// 拖动  
        /// </summary>
        RectCenter,
        /// <summary>
        /// 伸缩右中
        /// </summary>
        RectRightMiddle,
        /// <summary>
        /// 伸缩左下
        /// </summary>
        RectLeftBottom,
        /// <summary>
        /// 伸缩下中
        /// </summary>
        RectBottomCenter,
        /// <summary>
        /// 伸缩右下
        /// </summary>
        RectRightBottom,
    }
}
