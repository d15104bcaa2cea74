namespace DorvoZa.Shared.Constants;

/// <summary>A plain message answer of the game-addon server.</summary>
public record MessageModel(string Message);

/// <summary>An error answer: the HTTP status and what went wrong.</summary>
public class ErrorModel
{
    public ErrorModel()
    {
    }

    public ErrorModel(int statusCode, string errorMessage)
    {
        StatusCode = statusCode;
        ErrorMessage = errorMessage;
    }

    public int StatusCode { get; set; }
    public string ErrorMessage { get; set; } = "";
}

/// <summary>An error answer with the value it concerns.</summary>
public class ErrorModel<T> : ErrorModel
{
    public T? Value { get; set; }
}
