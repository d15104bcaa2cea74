using System.Net;

namespace SSOServer.Services.Exceptions;

/// <summary>
/// Error for when a process fails unexpectedly (Internal Server Error)
/// </summary>
public class ProcessUnhappyException(string? message) : ExceptionBase
    (HttpStatusCode.InternalServerError, message)
{
}
