/*
 * Defines the JSON shapes this code uses: the login credentials for auth verification, a signed
 * HID configuration request, and the configuration returned for it (USB device filters, FT232 bus
 * and device pairs, a keepalive interval). It also defines the command payloads for a firmware
 * update, an allow command and a status acknowledgement. HidConfigJsonContext registers each of
 * these types for System.Text.Json source generation, so serializing through it needs no runtime
 * reflection, and any new payload type must be added there as well.
 */
using System.Text.Json.Serialization;

namespace DorvoZa.Identity
{
    public class AuthVerifyRequest
    {
        /// <summary>
        /// The context sets no naming policy, so these lower-case property names are the JSON keys
        /// exactly as written.
        /// </summary>
        public string username { get; set; }
        public string password { get; set; }
        public string deviceid { get; set; }
        public string subscriptionId { get; set; }
    }


    public class HidConfigRequest
    {
        public string unique_id { get; set; }
        public string timestamp { get; set; }
        public string signature { get; set; }
        public string token { get; set; }
    }

    public class Ft232Channel
    {
        public int busA { get; set; }
        public int deviceA { get; set; }
        public int busB { get; set; }
        public int deviceB { get; set; }
    }

    public class Ft232Config
    {
        /// <summary>
        /// Initialized so that JSON which leaves out a channel still gives a zero-filled channel
        /// instead of null.
        /// </summary>
        public Ft232Channel channelA { get; set; } = new();
        public Ft232Channel channelB { get; set; } = new();
    }

    public class HidConfigResponse
    {
        /// <summary>
        /// These nullable members stay null when the response leaves them out, so callers must
        /// check them before use.
        /// </summary>
        public UsbDeviceFilter[]? devices { get; set; }
        public Ft232Config? ft232 { get; set; }
        public int? keepaliveMinutes { get; set; }
    }

    public class FirmwareCommand
    {
        public string Url { get; set; }
        public string UpdatePassword { get; set; }
        public string ExpectedVersion { get; set; }
        public string ExpectedSha256 { get; set; }
        public int SizeBytes { get; set; }
        public int ChunkBaseDelayMs { get; set; }
        public int ChunkJitterMs { get; set; }
    }

    public class AllowCommand
    {
        public string command { get; set; }
    }

    public class StatusReceivedCommand
    {
        public string device_id { get; set; }
        public string STStatus { get; set; }
    }
    /// <summary>
    /// Has no members, so it serializes as an empty JSON object for commands that carry no payload.
    /// </summary>
    public class EmptyCommand
    {

    }

    [JsonSerializable(typeof(AuthVerifyRequest))]
    [JsonSerializable(typeof(HidConfigRequest))]
    [JsonSerializable(typeof(HidConfigResponse))]
    [JsonSerializable(typeof(UsbDeviceFilter[]))]
    [JsonSerializable(typeof(Ft232Config))]
    [JsonSerializable(typeof(FirmwareCommand))]
    [JsonSerializable(typeof(AllowCommand))]
    [JsonSerializable(typeof(StatusReceivedCommand))]
    [JsonSerializable(typeof(EmptyCommand))]
    public partial class HidConfigJsonContext : JsonSerializerContext { }
}
