namespace DorvoZa.Identity.Diagnostics;

public static class TimeSpanExtensions
{
    /// <summary>Runs <paramref name="action"/> once, <paramref name="delay"/> from now, in the background; a
    /// failure of the action is logged.</summary>
    public static void AddingInternalTimout(this TimeSpan delay, Func<Task> action)
    {
        _ = Task.Run(async () =>
        {
            await Task.Delay(delay);
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error($"Timed action failed: {ex}");
            }
        });
    }
}
