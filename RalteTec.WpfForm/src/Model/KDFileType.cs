namespace RalteTec.WpfForm.Model
{
    public enum KDFileType
    {
        /// <summary>
        /// Unknown is 1, not 0, so a default zero value is not a valid member.
        /// </summary>
        Unknown = 1,
        /// <summary>
        /// king文件（2）
        /// </summary>
        King = 2,
        /// <summary>
        /// MOL文件（3）
        /// </summary>
        Mol = 3,
        /// <summary>
        /// MOLV3000文件（4）
        /// </summary>
        MolV3000 = 4,
        /// <summary>
        /// CDX文件（5）
        /// </summary>
        CDX = 5,
        /// <summary>
        /// KDX文件（6）
        /// </summary>
        KDX = 6,

        // Names the copy-as code uses
        Molfile = Mol, Molfile3000 = MolV3000
    }
}
