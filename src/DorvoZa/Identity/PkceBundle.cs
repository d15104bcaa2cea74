namespace DorvoZa.Identity;

/// <summary>The per-login PKCE values: state, nonce, code verifier and its S256 challenge.</summary>
public sealed record PkceBundle(string State, string Nonce, string Verifier, string Challenge);
