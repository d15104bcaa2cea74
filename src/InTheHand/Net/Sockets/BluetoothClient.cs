using System;
using System.Net.Sockets;
using InTheHand.Net;

namespace InTheHand.Net.Sockets
{
    /// <summary>
    /// BluetoothClient class.
    /// </summary>
    public class BluetoothClient
    {
        /// <summary>
        /// BluetoothClient
        /// </summary>
        public BluetoothClient()
        {
        }

        /// <summary>
        /// Connect
        /// </summary>
        /// <param name="address">BluetoothAddress</param>
        /// <param name="service">Service GUID</param>
        public void Connect(BluetoothAddress address, Guid service)
        {
        }
    }
}
