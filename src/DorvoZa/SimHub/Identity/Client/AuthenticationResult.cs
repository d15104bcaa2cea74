namespace DorvoZa.SimHub.Identity.Client;

/// <summary>The DorvoZa server's answer to authenticate, refresh and change-team.</summary>
public class AuthenticationResult
{
    public string? AccessToken { get; set; }
    public string? RefreshToken { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
    public string? UserId { get; set; }
    public string? UserName { get; set; }
    public string? IdToken { get; set; }
    public string? Team { get; set; }
}

public class PostPerformanceRequest;

public class PostPerformanceResponse;

public class GetPerformancesRequest;

public class GetPerformancesResponse
{
    public List<System.Text.Json.JsonElement> Performances { get; set; } = [];
}
