using MQTTnet;
using MQTTnet.Protocol;
using System;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace DorvoZa_Identity.Service
{
    /// <summary>
    /// Manages the tuner's MQTT connection using MQTTnet.
    /// A tuner connects to Base Station as a client; Base Station hosts the broker.
    /// Default port: 8883 (TLS). Falls back to 1883 if broker doesn't offer TLS.
    /// </summary>
    public class MqttManager
    {
        /// <summary>
        /// A new client is created on every ConnectAsync, so handlers added by SubscribeAsync
        /// belong only to the current client and must be added again after reconnecting.
        /// </summary>
        private IMqttClient? _client;

        // Topics — aligned with DorvoZa Part 2 pattern.
        // Telemetry and status are global per tuner MAC.
        // Live control topics (eq_preview, cmd) are application-scoped.
        public const string TopicStatus       = "dorvoza/tuner/{mac}/status";
        /// <summary>
        /// These templates contain a literal {mac} placeholder and are valid topics only after
        /// TopicFor has substituted it.
        /// </summary>
        public const string TopicTelemetry    = "dorvoza/tuner/{mac}/telemetry";
        public const string TopicEqPreview    = "dorvoza/tuner/{mac}/eq_preview";
        public const string TopicCmdLiveStart = "dorvoza/tuner/{mac}/cmd/live_start";
        public const string TopicCmdLiveEnd   = "dorvoza/tuner/{mac}/cmd/live_end";

        public bool IsConnected => _client?.IsConnected == true;

        /// <summary>
        /// TopicFor lowercases the MAC and strips colons, so "AA:BB:CC:11:22:33" and "aabbcc112233"
        /// produce the same topic.
        /// </summary>
        public string CurrentMac { get; set; } = string.Empty;

        // ── Connect ───────────────────────────────────────────────────────────

        /// <summary>
        /// Connects to the Base Station broker.
        /// Tries TLS (port 8883) first; falls back to plain (port 1883) on SSL error.
        /// </summary>
        public async Task<bool> ConnectAsync(string brokerHost, int brokerPort, string clientId)
        {
            // Disposing releases the previous client's connection and its handlers before a new
            // client replaces it.
            _client?.Dispose();
            _client = new MqttClientFactory().CreateMqttClient();

            // Try TLS first
            bool tlsSuccess = await TryConnectAsync(brokerHost, brokerPort, clientId, useTls: true);
            // Any failure moves on to the plain attempt, whether refused, timed out or rejected by
            // the broker. Only the TLS attempt uses brokerPort; the fallback always dials 1883.
            if (tlsSuccess) return true;

            // Fall back to plain TCP
            return await TryConnectAsync(brokerHost, 1883, clientId, useTls: false);
        }

        private async Task<bool> TryConnectAsync(string host, int port,
                                                 string clientId, bool useTls)
        {
            // With a clean session the broker keeps no subscriptions between connections, so
            // SubscribeAsync must run after every connect. A 30 s keep-alive lets the broker drop
            // a silent client after about 45 s (1.5 × 30).
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(host, port)
                .WithClientId(clientId)
                .WithCleanSession()
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(30));

            if (useTls)
            {
                options.WithTlsOptions(new MqttClientTlsOptions
                {
                    UseTls                          = true,
                });
            }

            try
            {
                // Refused or timed-out connections throw; the catch below turns them into false so
                // that ConnectAsync can try the next mode.
                var result = await _client!.ConnectAsync(options.Build());
                // A broker reply with any code other than Success, such as NotAuthorized, also
                // counts as a failed attempt.
                return result.ResultCode == MqttClientConnectResultCode.Success;
            }
            catch
            {
                return false;
            }
        }

        public async Task DisconnectAsync()
        {
            // When the client was never created or is already disconnected, this returns without
            // doing anything.
            if (_client?.IsConnected == true)
                await _client.DisconnectAsync();
        }

        // ── Subscribe ─────────────────────────────────────────────────────────

        /// <summary>
        /// Subscribes to all relevant topics for a tuner MAC.
        /// Applies a callback for each incoming message.
        /// </summary>
        public async Task SubscribeAsync(string mac,
                                         Action<string, string> onMessage)
        {
            // Before the first ConnectAsync there is no client, so nothing is subscribed and
            // onMessage is never registered.
            if (_client is null) return;

            // Each call adds another handler to the same client, so calling this twice delivers
            // every message to both callbacks. onMessage runs on MQTTnet's receive path, not the
            // UI thread.
            _client.ApplicationMessageReceivedAsync += e =>
            {
                string topic   = e.ApplicationMessage.Topic ?? "";
                // Decodes the payload as UTF-8. Invalid byte sequences become U+FFFD instead of
                // throwing.
                string payload = System.Text.Encoding.UTF8
                                     .GetString(e.ApplicationMessage.PayloadSegment);
                onMessage(topic, payload);
                return Task.CompletedTask;
            };

            // All three filters use QoS 0, so a message lost in transit is not redelivered.
            // Subscribing to eq_preview means this client also receives the previews it publishes
            // itself when mac matches CurrentMac.
            var subscribeOptions = new MqttClientSubscribeOptionsBuilder()
                .WithTopicFilter(f => f
                    .WithTopic(TopicFor(TopicStatus,    mac)).WithAtMostOnceQoS())
                .WithTopicFilter(f => f
                    .WithTopic(TopicFor(TopicTelemetry, mac)).WithAtMostOnceQoS())
                .WithTopicFilter(f => f
                    .WithTopic(TopicFor(TopicEqPreview, mac)).WithAtMostOnceQoS())
                .Build();

            await _client.SubscribeAsync(subscribeOptions);
        }

        // ── Publish ───────────────────────────────────────────────────────────

        public async Task PublishAsync(string topic, string payload)
        {
            // While disconnected, the message is dropped without error and the caller gets no sign
            // that nothing was sent.
            if (_client?.IsConnected != true) return;

            // QoS 0 sends the message once with no acknowledgement; together with the check above,
            // publishing is best-effort.
            var msg = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithPayload(payload)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce)
                .Build();

            await _client.PublishAsync(msg);
        }

        // ── Utility ───────────────────────────────────────────────────────────

        public static string TopicFor(string template, string mac)
            => template.Replace("{mac}", mac.ToLowerInvariant().Replace(":", ""));
    }
}
