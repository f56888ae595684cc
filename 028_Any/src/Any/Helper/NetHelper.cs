using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Web;

namespace Any.Helper
{
    /// <summary>
    /// Addresses of this machine and of the current visitor. No outside server is asked.
    /// </summary>
    public static class NetHelper
    {
        /// <summary>
        /// This machine's first IPv4 address other than loopback, else "127.0.0.1".
        /// </summary>
        public static string GetLocalIP()
        {
            try
            {
                foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (AddressFamily.InterNetwork == address.AddressFamily && !IPAddress.IsLoopback(address))
                    {
                        return address.ToString();
                    }
                }
            }
            catch (SocketException)
            {
            }
            return "127.0.0.1";
        }

        /// <summary>
        /// The address the current request comes from, as this server sees it; outside a request,
        /// GetLocalIP().
        /// </summary>
        public static string GetLocalPublicIP()
        {
            HttpContext context = HttpContext.Current;
            return null == context || string.IsNullOrEmpty(context.Request.UserHostAddress) ? GetLocalIP() : context.Request.UserHostAddress;
        }

        /// <summary>
        /// Whether the host (an optional ":port" aside) is this machine: "localhost" or a loopback
        /// address.
        /// </summary>
        public static bool IsLocalDomain(string localDomain)
        {
            string host = (localDomain ?? string.Empty).Trim().ToLower();
            if (host.StartsWith("["))
            {
                host = host.Substring(1, host.IndexOf(']') - 1);
            }
            else if (1 == host.Split(':').Length - 1)
            {
                host = host.Split(':')[0];
            }
            IPAddress address;
            return "localhost" == host || (IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address));
        }

        /// <summary>
        /// Whether a network connection is up.
        /// </summary>
        public static bool IsOnlineInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
