namespace RenreRia;

/// <summary>The token endpoint's answer.</summary>
public class TokenResponse
{
	public string? access_token { get; set; }
}
