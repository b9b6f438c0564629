using System.Linq;
using System.Net.NetworkInformation;

namespace RalteTec.WpfForm.ViewModel
{
    /// <summary>
    /// 本机信息
    /// </summary>
    public class PCInformation
    {
        /// <summary>
        /// 第一块非回环网卡的MAC地址，没有时返回空字符串
        /// </summary>
        public string GetMacAddress()
        {
            // Tunnel adapters are left out as well as loopback ones. Adapters that are up sort
            // first, so a down adapter is returned only when none is up.
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback && x.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                .OrderByDescending(x => x.OperationalStatus == OperationalStatus.Up)
                .FirstOrDefault();
            // ToString gives the hex digits with no separators.
            return nic?.GetPhysicalAddress().ToString() ?? "";
        }
    }
}
