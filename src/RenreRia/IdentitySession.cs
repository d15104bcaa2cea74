using System;

namespace RenreRia;

/// <summary>What an <see cref="AuthProvider"/> needs to know about the identity provider and this client.</summary>
public class IdentitySession
{
	public Uri TokenEndpoint { get; set; } = null!;
	public string ClientId { get; set; } = "";
	public string ClientSecret { get; set; } = "";
}
