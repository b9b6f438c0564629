namespace RalteTec.WpfForm.WinForms
{
    /// <summary>
    /// 光标设置
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="hotPoint"></param>
    public delegate void SetCursorHandler(string fileName, System.Drawing.Point hotPoint);
}
