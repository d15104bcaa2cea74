/*
 * Holds the bindable firmware and battery fields for the OTA view. The toolkit generates change
 * notification for each partial property, so assigning a value updates any bound control, and the
 * defaults show placeholders until data arrives.
 */
using DorvoZa_Identity.Service;
using DorvoZa_Identity.Service.Messaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Media;

namespace DorvoZa_Identity.Model
{
    public partial class OtaModeViewModel : ObservableObject
    {
        // ── Firmware fields ───────────────────────────────────────────────────
        [ObservableProperty]
        public partial string FirmwareVersion { get; set; } = "-";

        [ObservableProperty]
        public partial string BatteryTempText { get; set; } = "N/A";

        /// <summary>
        /// A Brush rather than a colour string, so the view can bind it directly; gray is the
        /// neutral default.
        /// </summary>
        [ObservableProperty]
        public partial Brush BatteryTempColor { get; set; } = Brushes.Gray;

        /// <summary>
        /// Starts at 0; nothing here limits its range.
        /// </summary>
        [ObservableProperty]
        public partial int BatteryPercent { get; set; }

        /// <summary>
        /// Human-readable battery status line, e.g. "85% (4.08 V)" or "Charging (4.20 V)".
        /// </summary>
        [ObservableProperty]
        public partial string BatteryText { get; set; } = "N/A";
    }
}
