using TalleFen;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// OLE的包围盒改变代理
    /// </summary>
    /// <param name="bounds"></param>
    public delegate void OnBoundsChangedEventHandler(KDRectangle bounds);

}
