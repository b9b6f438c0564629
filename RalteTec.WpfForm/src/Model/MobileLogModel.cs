namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class MobileLogModel
    {
        /// <summary>
        /// 设备信息JSON
        /// </summary>
        public string Config { get; set; }
    }
}
