using DorvoZa_Identity.Service;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Windows;
using System.Windows.Threading;

namespace DorvoZa_Identity.Model
{
    public partial class LiveModeViewModel : ObservableObject
    {
        // ── Model items ───────────────────────────────────────────────────────
        [ObservableProperty]
        public partial ObservableCollection<ModelItem> Models { get; set; }

        /// <summary>
        /// Null until assigned, and nothing in this class assigns it, so readers must handle the
        /// case where no model is selected.
        /// </summary>
        [ObservableProperty]
        public partial ModelItem? SelectedModel { get; set; }

        // ── FSM indicator ─────────────────────────────────────────────────────
        [ObservableProperty]
        public partial string FsmLabel { get; set; } = "IDLE";

        [ObservableProperty]
        public partial string FsmColor { get; set; } = "#555555";

        // ── EQ sliders  (-18 … +18 dB) ───────────────────────────────────────
        //
        // Master slider — defines healthGain passed to the simulator pipeline.
        // Applied as a flat HEALTH-stage gain before EQ processing, so it
        // correctly models ICF and controller-level tasks.
        [ObservableProperty]
        public partial int EqMaster { get; set; }

        // Five independent bands — each maps to its corresponding EqBandMap
        // entry in TaskGraphBridge, which pairs mechanistically with a
        // DirectEffectMap row (same HD/ID/HQ signal axes).
        //
        //  Bass      [2.5, 6.3] kHz  — LF/CF regulation (body, engagement)
        //  Mid       [3.2, 8.5] kHz  — ID Dial-In (mix-critical, 3–8 kHz core)
        //  Treble    [9.8,15.8] kHz  — Air/presence: pairs with ID leftBranch=1
        //  Upper-Air [16.0,20] kHz  — Extreme air: pairs with HD maxJump=1
        //  Surround  [R/RL/L/RA/S] — LRscood=1 task only (HQ isolated)
        [ObservableProperty]
        public partial int EqBass { get; set; }

        [ObservableProperty]
        public partial int EqMid { get; set; }

        [ObservableProperty]
        public partial int EqTreble { get; set; }

        [ObservableProperty]
        public partial int EqUpperAir { get; set; }

        [ObservableProperty]
        public partial int EqSurround { get; set; }

        [ObservableProperty]
        public partial int EqPreset { get; set; }

        // ── Live metrics ──────────────────────────────────────────────────────
        [ObservableProperty]
        public partial string UsageTime { get; set; } = "0.0 s";

        [ObservableProperty]
        public partial int CommitCount { get; set; }

        [ObservableProperty]
        public partial int HqScore { get; set; }

        [ObservableProperty]
        public partial int HdScore { get; set; }

        [ObservableProperty]
        public partial int IdScore { get; set; }

        /// <summary>
        /// The dash is the placeholder shown until a sound-stage value is assigned.
        /// </summary>
        [ObservableProperty]
        public partial string SoundStage { get; set; } = "—";

        // ── Live simulation scores ─────────────────────────────────────────────
        [ObservableProperty]
        public partial double HqLiveScore { get; set; }

        [ObservableProperty]
        public partial double HdLiveScore { get; set; }

        [ObservableProperty]
        public partial double IdLiveScore { get; set; }

        // ── Telemetry writer (master toggle) ─────────────────────────────────
        [ObservableProperty]
        public partial bool TelemetryActive { get; set; }

        /// <summary>
        /// Starts as "Off" to match TelemetryActive's default of false; update both together so the
        /// label and the toggle agree.
        /// </summary>
        [ObservableProperty]
        public partial string TelemetryStatus { get; set; } = "Off";

        // ── Live session overlay ──────────────────────────────────────────────
        /// <summary>
        /// True while the tuner is actively streaming to Base Station.
        /// Set by LiveSessionManager via LiveSessionChangedMessage.
        /// </summary>
        [ObservableProperty]
        public partial bool IsLiveSessionActive { get; set; }

        // ── System message ────────────────────────────────────────────────────
        [ObservableProperty]
        public partial string SysMessage { get; set; } = "Fetching model list…";

        // ── Presets ───────────────────────────────────────────────────────────
        [ObservableProperty]
        public partial ObservableCollection<PresetItem> Presets { get; set; }

        /// <summary>
        /// Null until assigned, like SelectedModel.
        /// </summary>
        [ObservableProperty]
        public partial PresetItem? SelectedPreset { get; set; }

        // ── Sleep + stopwatch ─────────────────────────────────────────────────
        private          TimeSpan _sleepDuration    = TimeSpan.Zero;
        [ObservableProperty]
        public partial bool      IsFallingAsleep { get; set; }

        [ObservableProperty]
        public partial string Stopwatch { get; set; } = "00:00:00";

        // ── 5-Minute Zero timer ───────────────────────────────────────────────
        /// <summary>Seconds remaining in the 5-minute EQ preview window.</summary>
        [ObservableProperty]
        public partial int FiveMinCountdown { get; set; }

        [ObservableProperty]
        public partial string FiveMinDisplay { get; set; } = "5:00";


        // ══════════════════════════════════════════════════════════════════════

        public LiveModeViewModel()
        {
            // Both collections are assigned through the generated setters, so they are non-null
            // from construction on. Replacing a collection later raises PropertyChanged; adding to
            // the same instance raises only the collection's own change events.
            Models = new ObservableCollection<ModelItem>();
            Presets = new ObservableCollection<PresetItem>();
        }

        // ── MQTT publish helpers ─────────────────────────────────────────────

        /// <summary>
        /// Publishes cmd/live_start to the tuner when the user enters Live mode.
        /// </summary>
        public async Task SendLiveStart()
        {
            // PublishAsync returns without sending while disconnected, so entering Live mode
            // offline completes with no error. The topic is built from CurrentMac as it is at call
            // time, so the MAC must be set before this runs.
            await MainWindow.MQTT.PublishAsync(
                MqttManager.TopicFor(MqttManager.TopicCmdLiveStart,
                                     MainWindow.MQTT.CurrentMac),
                string.Empty);
        }

        /// <summary>
        /// Publishes cmd/live_end to the tuner when the user exits Live mode.
        /// </summary>
        public async Task SendLiveEnd()
        {
            // No payload is sent; the topic alone names the command. Like SendLiveStart, it is
            // dropped without error while disconnected.
            await MainWindow.MQTT.PublishAsync(
                MqttManager.TopicFor(MqttManager.TopicCmdLiveEnd,
                                     MainWindow.MQTT.CurrentMac),
                string.Empty);
        }

        /// <summary>
        /// Publishes each EQ band value to the tuner in real time.
        /// Fires on every slider DragCompleted (not every change — to avoid
        /// flooding the MQTT topic while the user is dragging).
        /// Topic pattern: dorvoza/tuner/{mac}/eq_preview
        /// Payload: {"band":"bass","value":<int>}
        /// </summary>
        public async Task PublishEqBand(string band, int value)
        {
            // The anonymous type's member names become the JSON keys, so renaming the parameters
            // changes what the tuner receives. For example, band "bass" and value -6 serialize to
            // {"band":"bass","value":-6}.
            var payload = JsonSerializer.Serialize(new { band, value });
            await MainWindow.MQTT.PublishAsync(
                MqttManager.TopicFor(MqttManager.TopicEqPreview,
                                     MainWindow.MQTT.CurrentMac),
                payload);
        }

        public async Task RecordEqChange() => await Task.CompletedTask;
    }
}
