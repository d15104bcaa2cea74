using System;
using System.Net;
using InTheHand.Net;

namespace InTheHand.Net.Sockets
{
    /// <summary>
    /// BluetoothEndPoint class.
    /// </summary>
    public class BluetoothEndPoint : EndPoint
    {
        /// <summary> 
        /// BluetoothEndPoint
        /// </summary>
        /// <param name="address">BluetoothAddress.</param>
        public BluetoothEndPoint(BluetoothAddress address)
        {
        }

        /// <summary> 
        /// BluetoothEndPoint
        /// </summary>
        /// <param name="address">BluetoothAddress.</param>
        /// <param name="service">Service GUID</param>
        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
        }
    }
}
