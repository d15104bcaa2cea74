/*
 * Copies text to the clipboard for a given control and returns false when no clipboard can be
 * found.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Platform;
using Avalonia.Threading;

namespace DorvoZa.Services;

public static class ClipboardShareService
{
    public static async Task<bool> TrySetTextAsync(Control? owner, string? text)
    {
        var clipboard = ResolveClipboard(owner);
        if (clipboard is null)
        {
            return false;
        }

        return await ClipboardService.TrySetTextAsync(clipboard, text);
    }

    /// <summary>
    /// Prefers the clipboard of the window that hosts owner. When owner is null or not attached to
    /// a window, it falls back to the main window under a classic desktop lifetime; any other
    /// lifetime, or no main window, gives null.
    /// </summary>
    private static IClipboard? ResolveClipboard(Control? owner)
    {
        return TopLevel.GetTopLevel(owner)?.Clipboard
            ?? Application.Current?.ApplicationLifetime switch
            {
                Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime desktop =>
                    TopLevel.GetTopLevel(desktop.MainWindow)?.Clipboard,
                _ => null
            };
    }
}
