/*
 * The chemical file formats are numbered from 1, so 0 matches no named member.
 */
namespace RalteTec.WpfForm.Model
{
    public enum ChemFileExtension
    {
        king = 1,
        mol2000 = 2,
        mol3000 = 3,
        cdx = 4
    }
}
