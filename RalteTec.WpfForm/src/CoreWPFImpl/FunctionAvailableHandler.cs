using RalteTec.WpfForm.Enums;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 功能可用代理
    /// </summary>
    /// <param name="function">操作功能</param>
    /// <param name="available">能否操作</param>
    public delegate void FunctionAvailableHandler(AvailableChangedFunctions function, bool available);
}
