/*
 * Features whose availability is reported through FunctionAvailableHandler together with a bool.
 * Members take implicit values from 0 (Eraser) to 13 (Tiled), so inserting one shifts every later
 * value.
 */
namespace RalteTec.WpfForm.Enums
{
    /// <summary>
    /// 和OperateMessageType的抽取相似，主要抽取比较重要的，需要知道结构，或者其他东西的进行返回
    /// 会返回功能性加上判断而得到的消息
    /// 功能1:Enum代表的东西，有些是比如Copy之类的用于编写菜单时使用，但是有些是其他之类别的操作的初始化集合，有些操作类后台会返回参数支持该方法，因为这是之前原代码的结构。
    /// </summary>
    public enum AvailableChangedFunctions
    {
        Eraser,
        Trash,
        Align,
        Mirror,
        Stick,
        Analysis,
        Copy,
        CopyAs,
        Cut,
        Struct2Name,
        KD3D,
        CleanUp,
        Save,
        Tiled,


       
    }
}
