/*
 * Creates a listener for a service GUID. At construction it stores an endpoint that pairs a zero
 * address with that service.
 */
using System;
using System.Net.Sockets;
using Windows.Devices.Bluetooth.Rfcomm;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;

namespace InTheHand.Net.Sockets
{
    /// <summary>
    /// BluetoothListener class.
    /// </summary>
    public class BluetoothListener
    {
        private readonly BluetoothEndPoint _endpoint;

        /// <summary>
        /// BluetoothListener
        /// </summary>
        /// <param name="service">Service GUID</param>
        public BluetoothListener(Guid service)
        {
            // Set only here, since the readonly field cannot change after construction.
            _endpoint = new BluetoothEndPoint(new BluetoothAddress(0L), service);
        }
    }
}
