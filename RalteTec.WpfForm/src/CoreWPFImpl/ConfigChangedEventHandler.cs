using TalleFen;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 配置改变代理
    /// </summary>
    /// <param name="config"></param>
    public delegate void ConfigChangedEventHandler(KDConfigValue config);
}
