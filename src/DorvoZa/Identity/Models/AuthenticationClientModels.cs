namespace DorvoZa.Identity.Models;

// Bodies of the identity provider's /api/signin, /api/consent and /api/logout (AuthenticationClient).

public class SignInRequest
{
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
}

public class SignInResponse
{
    /// <summary>Where the provider sends the browser once signed in (the sign-in browsers hand it to OidcClient).</summary>
    public string? ReturnUrl { get; set; }
    public ServerError? ServerError { get; set; }
}

public class ConsentRequest
{
    public string Nonce { get; set; } = "";
    public string Action { get; set; } = "";
    public string RemoteIpAddress { get; set; } = "";
}

public class ConsentResponse
{
    public ServerError? ServerError { get; set; }
}

public class LogoutRequest
{
    public string Nonce { get; set; } = "";
}

public class LogoutResponse
{
    public ServerError? ServerError { get; set; }
}

public class ServerError
{
    public string? Message { get; set; }
    public string? Description { get; set; }
}
