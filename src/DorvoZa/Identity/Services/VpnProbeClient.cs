using System.Security.Cryptography;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Configuration;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Probe the client that actually owns a VPN assignment — the inverse of the
/// LAN probe path: here the IdP calls INTO the client over the /30 tunnel and the
/// client reports its LAN reality.
///
/// This is the authoritative answer to "is this certificate being used on the
/// LAN". It must go over the /30 leg, never via the client's LAN IP — a client is
/// not required to accept inbound traffic on its LAN interface at all.
/// </summary>
public class VpnProbeClient
{
    /// <summary>
    /// Shared across all probes; each request, signed or unsigned, is given up after five seconds
    /// and then yields null through the catch.
    /// </summary>
    private static readonly HttpClient UnverifiedHttpClient = new(
        new HttpClientHandler())
    {
        Timeout = TimeSpan.FromSeconds(5),
    };

    /// <summary>
    /// Returns null for any non-success status, timeout or exception, so null cannot tell an
    /// unreachable client apart from one that rejected the signature.
    /// </summary>
    public async Task<LanProbeResult?> ProbeVpnAsync(string clientIp)
    {
        try
        {
            var host = clientIp.Contains(':') ? "[" + clientIp + "]" : clientIp;
            var uri = new Uri($"http://{host}:{ProbeServerConstants.ProbeServerPort}{ProbeServerConstants.UsedByPath}");
            // v2.5 §13.2: sign the GET. Authority path reads DorvoZaPsk.DefaultPath;
            // a verifier-configured client started without DorvoZa.psk returns 401.
            var path = new Uri(ProbeServerConstants.UsedByPath, UriKind.Relative);
            string nonceHeader, tsHeader, sigHeader;
            if (DorvoZaPsk.TryLoadOrInitializeAuthority(Configuration.DorvoZaPsk.DefaultPath, out var keyMaterial, out _)
                && keyMaterial is not null)
            {
                try
                {
                    // The signing result is ignored; if signing fails the out headers are still
                    // sent as they came back and the client decides.
                    DorvoZaPsk.BuildRequestSignature(
                        keyMaterial, "GET", path, DorvoZaPsk.GenerateNonce(), DorvoZaPsk.NowTimestamp(), body: null,
                        out nonceHeader, out tsHeader, out sigHeader, out _);
                    using var sigRequest = new HttpRequestMessage(HttpMethod.Get, uri);
                    sigRequest.Headers.TryAddWithoutValidation(DorvoZaPsk.NonceHeader, nonceHeader);
                    sigRequest.Headers.TryAddWithoutValidation(DorvoZaPsk.TimestampHeader, tsHeader);
                    sigRequest.Headers.TryAddWithoutValidation(DorvoZaPsk.SignatureHeader, sigHeader);
                    var sigResponse = await UnverifiedHttpClient.SendAsync(sigRequest);
                    // A rejected signed probe returns null here and never falls back to the
                    // unsigned request; the fallback runs only when no key could be loaded.
                    if (!sigResponse.IsSuccessStatusCode) return null;
                    var sigJson = await sigResponse.Content.ReadAsStringAsync();
                    var sigUserAgent = sigResponse.Headers.TryGetValues("User-Agent", out var sigUserAgentValues) ? sigUserAgentValues.FirstOrDefault() : null;
                    return LanProbeResult.Parse(sigJson, sigUserAgent);
                }
                finally
                {
                    // Cleared before leaving this branch, so the key is wiped whether the probe
                    // succeeds, fails or throws.
                    Array.Clear(keyMaterial, 0, keyMaterial.Length);
                }
            }

            // Fallback: no authority PSK (first run / not yet registered). The probed
            // client is a legacy verifier that started without DorvoZa.psk and still
            // serves an unsigned /myLanIp. v2.5 clients always have the PSK.
            using var response = await UnverifiedHttpClient.GetAsync(uri);
            if (!response.IsSuccessStatusCode) return null;
            var json = await response.Content.ReadAsStringAsync();
            var userAgent = response.Headers.TryGetValues("User-Agent", out var userAgentValues) ? userAgentValues.FirstOrDefault() : null;
            return LanProbeResult.Parse(json, userAgent);
        }
        catch
        {
            return null;
        }
    }
}
