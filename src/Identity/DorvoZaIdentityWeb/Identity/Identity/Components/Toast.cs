using Microsoft.JSInterop;

namespace DorvoZa.Identity.Components;

public enum ToastLevel
{
    Info,
    Error
}

/// <summary>
/// Short messages to the user, shown by the browser (alert); needs an interactive page.
/// </summary>
public class Toast(IJSRuntime js)
{
    public Task ShowAsync(string message, ToastLevel level = ToastLevel.Info) =>
        js.InvokeVoidAsync("alert", level == ToastLevel.Error ? $"Error: {message}" : message).AsTask();
}
