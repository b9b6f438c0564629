/*
 * Clipboard content kinds with explicit values 0 to 14; values are not grouped by format, as
 * WPSOfficeCDX comes last at 14.
 */
namespace Raltetec.ClipObject
{
    /// <summary>
    /// 剪贴板对象类型
    /// </summary>
    public enum ClipObjectType
    {
        None = 0,
        Error = 1,
        ClipFile = 2,
        ClipText = 3,
        ClipImage = 4,
        ClipKing = 5,
        OfficeKing = 6,
        ClipCDX = 7,
        OfficeCDX = 8,
        KingText = 9,
        ClipKDX = 10,
        OfficeKDX = 11,
        WPSOfficeKDX = 12,
        ClipKDJson = 13,
        WPSOfficeCDX = 14
    }
}
