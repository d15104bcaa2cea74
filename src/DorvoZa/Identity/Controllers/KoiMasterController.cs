/*
 * Exposes two authenticated endpoints keyed by the caller's subject claim. Generate creates a
 * public-key-box key pair, stores the private half in the vault under that subject and returns the
 * public half as Base64. Mix relies on generate having run first: it fetches that private key to
 * open the request's box, then forwards three delta values to the backend ingest endpoint using
 * the caller's bearer token.
 */
using DorvoZa.Identity.Entities;
using DorvoZa.Identity.Services;
using Duende.IdentityModel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Sodium;
using System.Net.Http.Headers;
using System.Security.Claims;

namespace DorvoZa.Identity.Controllers;

[ApiController]
[Route("api/[controller]")]
public class KoiMasterController : ControllerBase
{
    private readonly IKeyVaultService _vault;
    private readonly IHttpClientFactory _httpFactory;
    private readonly IConfiguration _config;

    public KoiMasterController(
        IKeyVaultService vault,
        IHttpClientFactory httpFactory,
        IConfiguration config)
    {
        _vault = vault;
        _httpFactory = httpFactory;
        _config = config;
    }

    [Authorize]
    [HttpPost("generate")]
    public async Task<IActionResult> GenerateKeypair()
    {
        // The subject is the vault key shared by both endpoints; the null-forgiving operator
        // relies on Authorize ensuring the claim exists.
        var sub = User.FindFirstValue(JwtClaimTypes.Subject)!;
        var keyPair = PublicKeyBox.GenerateKeyPair();
        await _vault.StorePrivateKeyAsync(sub, keyPair.PrivateKey, HttpContext.RequestAborted);
        return Ok(new { publicKey = Convert.ToBase64String(keyPair.PublicKey) });
    }

    [Authorize]
    [HttpPost("mix")]
    public async Task<IActionResult> MixDegradationData([FromBody] MixRequest request)
    {
        var sub = User.FindFirstValue(JwtClaimTypes.Subject)!;
        var privateKey = await _vault.FetchPrivateKeyAsync(sub, HttpContext.RequestAborted);

        // An invalid Base64 field makes Convert throw FormatException before any backend call.
        var decrypted = PublicKeyBox.Open(
            Convert.FromBase64String(request.EncryptedData),
            Convert.FromBase64String(request.Nonce),
            privateKey,
            Convert.FromBase64String(request.PublicKey));

        var backendUrl = _config["BackendUrl"];
        var httpClient = _httpFactory.CreateClient();
        // Forwards the caller's stored access token so the backend call runs under the same
        // identity.
        var accessToken = await HttpContext.GetTokenAsync("access_token");
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        var response = await httpClient.PostAsJsonAsync($"{backendUrl}/api/ingest", new
        {
            egrDelta = request.EgrDelta,
            mafDelta = request.MafDelta,
            stftValue = request.StftValue
        });
        // A non-success status throws HttpRequestException, so the caller gets an error instead of
        // 200.
        response.EnsureSuccessStatusCode();

        return Ok();
    }
}
