namespace DorvoZa.Identity;

/// <summary>The token service's answer to a code exchange.</summary>
public sealed class TokenResponseDTO
{
    public string IdToken { get; set; } = "";
}
