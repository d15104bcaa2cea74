using System.Diagnostics;

namespace DorvoZa.Core.Identity;

internal partial class HttpListenerCallbackBrowser
{
    private static void OpenBrowser(string url) =>
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
}
