using DorvoZa_Identity.Service;
using System.Windows;

namespace DorvoZa_Identity
{
    /// <summary>
    /// The tuner app's main window; it holds the one MQTT connection the view models publish through.
    /// </summary>
    public class MainWindow : Window
    {
        public static MqttManager MQTT { get; } = new MqttManager();
    }
}
