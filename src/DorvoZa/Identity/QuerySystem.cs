namespace DorvoZa.Identity
{
    /// <summary>
    /// Functions related to system queries
    /// </summary>
    public sealed class QuerySystem
    {
        /// <summary>
        /// Attempts to find a local IPv4 address. If unsuccessful, returns empty string.
        /// The Host IP address is required by BB-Tuner backend API as one of the pieces of identity information.
        /// </summary>
        public static string GetLocalIPv4()
        {
            // Stays empty when no IPv4 address is found outside loopback.
            string ipAddress = string.Empty;

            var allNetworkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            foreach (var item in allNetworkInterfaces)
            {
                if(item.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback) continue;   //skip the loopback address, which is not a real connection to the outside world.

                var ipProps = item.GetIPProperties();
                var allIpv4Props = ipProps.UnicastAddresses;

                foreach (var ipv4Prop in allIpv4Props)
                {
                    if (ipv4Prop.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        // There is no break, so the last IPv4 address on the last non-loopback
                        // interface in enumeration order wins. Interfaces that are down are not
                        // skipped.
                        ipAddress = ipv4Prop.Address.ToString();
                    }
                }
            }

            return ipAddress;
        }
    }
}
