namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 元素改变代理，用于上一层决定是否响应右键菜单栏。
    /// </summary>
    /// <param name="isEmpty">是不是为空</param>
    public delegate void ElementChangedHandler(bool isEmpty);
}
