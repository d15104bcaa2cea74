using System;
using System.Net;

namespace InTheHand.Net.Sockets
{
    /// <summary>
    /// BluetoothTcpListener class. 
    /// </summary>
    /// <remarks>
    /// https://learn.microsoft.com/en-us/dotnet/fundamentals/networking/sockets/socket-services
    /// </remarks>
    public class BluetoothTcpListener : BluetoothListener
    {
        /// <summary>
        /// The base constructor has already built the endpoint before these fields are set.
        /// </summary>
        Guid _service;
        int _port;

        /// <summary>
        /// BluetoothTcpListener
        /// </summary>
        /// <param name="localEP">ipendpoint</param>
        /// <param name="service">service</param>
        public BluetoothTcpListener(IPEndPoint localEP, Guid service)
            : base(service)
        {
            _service = service;
            // Only the port is kept from localEP; its IP address is discarded, and a null localEP
            // throws here.
            _port = localEP.Port;
        }
    }
}
