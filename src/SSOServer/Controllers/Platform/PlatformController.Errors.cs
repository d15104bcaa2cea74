using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using SSOServer.Services.Exceptions;

namespace SSOServer.Controllers.Platform;

/// <summary>
/// Service errors carry their own status code; they are answered with it and an OAuth error body.
/// </summary>
[ExceptionBaseFilter]
public partial class PlatformController
{
}

internal sealed class ExceptionBaseFilterAttribute : ExceptionFilterAttribute
{
    public override void OnException(ExceptionContext context)
    {
        if (context.Exception is not ExceptionBase error) return;
        context.Result = new ObjectResult(new { error = error.Message }) { StatusCode = (int)error.StatusCode };
        context.ExceptionHandled = true;
    }
}
