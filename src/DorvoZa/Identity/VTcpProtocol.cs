/*
 * Holds the state of one connection: the screen-lock and player-readiness flags, a record of
 * player launches, and the nested Message type, which carries a received buffer with its header
 * fields.
 */
using System;
using System.Threading.Tasks;

namespace DorvoZa.Identity
{
    public class VTcpProtocol
    {
        public class Message
        {
            public byte[] rx;
            public string type;
            public int n;
            public string player_id;
            public long len;
            public DateTime timeStamp = DateTime.UtcNow;

            public uint pay_len;
            public uint crc;

            public int sec_level;

            /// <summary>
            /// Lets a caller await the reply bytes for this message.
            /// </summary>
            public TaskCompletionSource<byte[]> ack;

            public int ack_id;
            public int cmd_id;
        }

        public bool isScreenLocked;
        public bool playerReady;

        public int playerLaunchAttempts;
        public int playerLaunchResult;
        public string playerLaunchError;
    }
}
