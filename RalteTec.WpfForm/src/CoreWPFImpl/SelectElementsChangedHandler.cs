namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 选择的元素改变了
    /// </summary>
    /// <param name="isHasSelectedElement"></param>
    public delegate void SelectElementsChangedHandler(bool isHasSelectedElement);
}
