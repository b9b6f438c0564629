namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 本地保存的权限配置（PermissionConfigModel的加密存储形式）
    /// </summary>
    public class KDCryptoModel
    {
        /// <summary>
        /// All are ints except timeStamp, which is an unsigned 64-bit value; every field is 0 until
        /// set.
        /// </summary>
        public int localFileNum;
        public int cloudFileNum;
        public int exportImgSetting;
        public int allowImagesExported;
        public int fileRetrievalService;
        public int printSetting;
        public int customGroups;
        public int customizeTemplate;
        public int groupUnfolds;
        public int dimensionalSetting;
        public int encyclopediaAvailable;
        public ulong timeStamp;
    }
}
