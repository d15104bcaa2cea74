namespace DorvoZa.Identity;

/// <summary>The services of the request being handled (needs AddHttpContextAccessor).</summary>
public static class AppHttpContext
{
    public static IServiceProvider? RequestServices => new HttpContextAccessor().HttpContext?.RequestServices;
}
