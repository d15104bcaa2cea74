using System.Net;

namespace SSOServer.Services.Exceptions;

/// <summary>
/// A service error; the status code is the HTTP answer the request gets.
/// </summary>
public class ExceptionBase(HttpStatusCode statusCode, string? message) : Exception(message)
{
    public HttpStatusCode StatusCode { get; } = statusCode;
}
