namespace DorvoZa.Identity;

public static class ExceptionExtensions
{
    /// <summary>The exception itself, then every inner exception below it (all branches of an AggregateException).</summary>
    public static IEnumerable<Exception> GetAllInnerExceptions(this Exception exception)
    {
        yield return exception;
        var inner = exception is AggregateException aggregate ? aggregate.InnerExceptions : (IEnumerable<Exception>)(exception.InnerException is { } one ? [one] : []);
        foreach (var child in inner)
            foreach (var each in child.GetAllInnerExceptions())
                yield return each;
    }
}
