using System;
using System.Threading.Tasks;
using Avalonia.Input.Platform;

namespace DorvoZa.Services;

public static class ClipboardService
{
    /// <summary>Puts the text on the clipboard; false when the platform refuses it.</summary>
    public static async Task<bool> TrySetTextAsync(IClipboard clipboard, string? text)
    {
        try
        {
            await clipboard.SetTextAsync(text);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
