using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace RalteTec.Common
{
    /// <summary>
    /// 网络检查
    /// </summary>
    public static class InternetCheckHelper
    {
        public static bool CanConnectInternet()
        {
            // True when any interface is up. This does not confirm that a remote host is
            // reachable.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// 能否在3秒内连上host:port（代理设置测试）
        /// </summary>
        public static bool PingServer(string host, int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    // Wait returns false after 3 s. Connection errors arrive wrapped in an
                    // AggregateException and give false.
                    return client.ConnectAsync(host, port).Wait(3000) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
