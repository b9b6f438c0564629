namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 通知改变。
    /// </summary>
    /// <param name="fieldName">字段名。</param>
    /// <param name="isChecked">是否选中。</param>
    /// <param name="index">index。</param>
    public delegate void NotifyCheckedChanged(string fieldName, bool isChecked, int index);
}
