namespace ImageAnnotationTool
{
    /// <summary>
    /// 矢量操作类型。
    /// </summary>
    internal enum OperateType
    {
        Added,
        Removed
    }
}
