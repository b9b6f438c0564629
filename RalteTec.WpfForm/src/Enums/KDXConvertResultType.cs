/*
 * Output kind passed to KDXContentConvertImageEventHandler; explicit values 0 to 3.
 */
namespace RalteTec.WpfForm.Enums
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public enum KDXConvertResultType
    {
        Thumbnail = 0,

        Png = 1,

        Jpeg = 2,

        Smiles = 3
    }
}
