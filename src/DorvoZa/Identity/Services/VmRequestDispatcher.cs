using System.Text;
using System.Text.Json;
using DorvoZa.Contracts.Configure;
using DorvoZa.Identity.Configuration;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Ships configure requests to DorvoZaVM (v2.5 §17.8b). Authority-only:
/// SessionController.Configure resolves the target /30 and calls here. Reads the
/// PSK per request (not cached) so a post-configure DorvoZa.psk is picked up on
/// retry, and zeroes the transient key buffer once the request is on its way.
/// Lives in DorvoZa.Identity.Services because it hangs off IdentityServer's
/// DI-resolved Configuration — same boundary as IdentityProbeClient.
/// </summary>
public class VmRequestDispatcher : IVmRequestDispatcher
{
    /// <summary>
    /// Never throws: load, signing and transport failures all come back as a VmResult with Reached
    /// false and Status 0, so callers branch on Reached rather than catching.
    /// </summary>
    public async Task<VmResult> SendConfigureRequestAsync(string vmIp, ConfigureRequest request)
    {
        var pskPath = Configuration.DorvoZaPsk.DefaultPath;
        byte[]? keyMaterial = null;
        try
        {
            if (!DorvoZaPsk.TryLoadOrInitializeAuthority(pskPath, out var loaded, out var loadError) || loaded is null)
                return new VmResult(Reached: false, Status: 0, Body: null, Error: $"PSK unavailable: {loadError}");
            // Assigned only after a successful load so the finally block clears exactly the buffer
            // that was filled, and skips it when loading failed.
            keyMaterial = loaded;

            var nonce = Guid.NewGuid().ToString("N");
            // The signature covers this exact serialized string, and the same string is sent as
            // the content, so the body must not be re-serialized between signing and sending.
            var body = JsonSerializer.Serialize(request, ConfigureJson.Options);
            var ts = DorvoZaPsk.NowTimestamp();
            var path = new Uri(DorvoZaVm.ConfigurePath, UriKind.Relative);
            var ok = DorvoZaPsk.BuildRequestSignature(
                keyMaterial, "POST", path, nonce, ts, body,
                out var nonceHeader, out var tsHeader, out var sigHeader, out var signError);
            if (!ok)
                return new VmResult(Reached: false, Status: 0, Body: null, Error: signError ?? "signature construction failed");

            // The brackets assume vmIp is an IPv6 literal; an IPv4 string would produce an invalid
            // URI, which surfaces through the catch as an error result.
            var uri = new Uri($"http://[{vmIp}]:{DorvoZaVm.Port}{DorvoZaVm.ConfigurePath}");
            using var msg = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json"),
            };
            msg.Headers.TryAddWithoutValidation(DorvoZaVm.NonceHeader, nonceHeader);
            msg.Headers.TryAddWithoutValidation(DorvoZaVm.TimestampHeader, tsHeader);
            msg.Headers.TryAddWithoutValidation(DorvoZaVm.SignatureHeader, sigHeader);

            // Any HTTP status counts as reached; a 401 or 500 from the VM still returns Reached
            // true with its status and body.
            var reply = await IdentityHttpClients.UnverifiedPep.SendAsync(msg);
            var replyBody = await reply.Content.ReadAsStringAsync();
            return new VmResult(Reached: true, Status: (int)reply.StatusCode, Body: replyBody, Error: null);
        }
        catch (Exception ex)
        {
            return new VmResult(Reached: false, Status: 0, Body: null, Error: ex.Message);
        }
        finally
        {
            // Runs on every exit path, including early returns and exceptions, so the key never
            // outlives the call.
            if (keyMaterial is not null)
                Array.Clear(keyMaterial, 0, keyMaterial.Length);
        }
    }
}
