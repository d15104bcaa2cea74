namespace DorvoZa.Data;

/// <summary>The forum's OAuth client (its secrets are placeholders).</summary>
public static class ForumApiToken
{
    public static string oauthClientId = "<forum-oauth-client-id>";
    public static string oauthClientSecret = "<forum-oauth-client-secret>";
    public static string oauthRedirectURI = "http://localhost:8081/api/forum/callback";
}
