using Microsoft.AspNetCore.Mvc;

namespace DorvoZa.Messages;

/// <summary>
/// The answer of an EMS endpoint: whether the request was carried out, a tag that names the case, an
/// optional message and the data. It is written as JSON.
/// </summary>
public abstract class Response(bool success, object? data, string? message, int tag) : IActionResult
{
    public bool Success => success;

    public int Tag => tag;

    public string? Message => message;

    public object? Data => data;

    public Task ExecuteResultAsync(ActionContext context) =>
        new ObjectResult(new { Success, Tag, Message, Data }).ExecuteResultAsync(context);
}

/// <summary>The request was carried out.</summary>
public sealed class OkResponse(object? data = null, int tag = 0) : Response(true, data, null, tag);

/// <summary>The request was declined; <paramref name="message"/> says why.</summary>
public sealed class DeclinedResponse(string? message = null, int tag = 0) : Response(false, null, message, tag);
