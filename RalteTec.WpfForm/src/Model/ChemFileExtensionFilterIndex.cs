/*
 * Values run kdx=1, mol2000=2, mol3000=3, cdx=4, king=5.
 */
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 化学文件打开
    /// </summary>
    public enum ChemFileExtensionFilterIndex
    {
        kdx = 1,
        mol2000,
        mol3000,
        cdx,
        king
    }
}
