using RalteTec.WpfForm.Enums;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 点位悬浮，对于编辑SVGThumbnail之类的都很有帮助
    /// </summary>
    /// <param name="pointType"></param>
    public delegate void SelectRectPointHoverHandler(SelectRectHoverPointType pointType);
}
