/*
 * Holds the identity-service settings and in-memory token state for this partial class. The
 * constructor reads the metadata once and keeps the identity URL, product slug and version id.
 * Each of these stays null when the metadata or that value is absent.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.UI.Services;

public partial class IdentityClient
{
    private readonly AppSettingsService _settingsService;
    private readonly IAuthenticationStorage _authStorage;
    private string? _memoryRefreshToken;
    private string? _memoryAccessToken;
    /// <summary>
    /// Starts at MinValue, earlier than any real expiry time, until a token's expiry is stored.
    /// </summary>
    private DateTime _memoryExpiresAt = DateTime.MinValue;
    private readonly string? _identityUrl;
    private readonly string? _productSlug;
    private readonly int? _productVersionId;

    public IdentityClient(AppSettingsService settingsService, IAuthenticationStorage authStorage)
    {
        _settingsService = settingsService;
        _authStorage = authStorage;
        
        var config = LoadMetadata();
        // Trailing slashes are trimmed so paths can be joined with a single slash; "host/" becomes
        // "host".
        _identityUrl = config?.IdentityUrl?.TrimEnd('/');
        _productSlug = config?.ProductSlug;
        _productVersionId = config?.ProductVersionId;

        // Logs only when an identity URL is configured.
        if (!string.IsNullOrEmpty(_identityUrl))
        {
            Console.WriteLine($"[Identity] Initialized with Identity: {_identityUrl}, Slug: {_productSlug}, VersionId: {_productVersionId}");
        }
    }
}
