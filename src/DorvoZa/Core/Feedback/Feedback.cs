namespace DorvoZa.Core.Feedback;

public enum FeedbackSeverity
{
    Error
}

/// <summary>Where the app shows feedback to the user (a window, a toast host).</summary>
public interface IFeedbackContext
{
    void Show(string title, string message, FeedbackSeverity severity);
}

public static class FeedbackFlow
{
    /// <summary>A short message with no further steps.</summary>
    public static void Micro(IFeedbackContext context, string title, string message, FeedbackSeverity severity)
        => context.Show(title, message, severity);
}
