#pragma warning disable
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using Microsoft.Win32;
using Path = System.IO.Path;
using Thread = System.Threading.Thread;

internal static partial class K0AB3E37
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MemoryBasicInformation64
    {
        public ulong BaseAddress;

        public ulong AllocationBase;

        public uint AllocationProtect;

        public uint Alignment1;

        public ulong RegionSize;

        public uint State;

        public uint Protect;

        public uint Type;

        public uint Alignment2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MemoryBasicInformation32
    {
        public uint BaseAddress;

        public uint AllocationBase;

        public uint AllocationProtect;

        public uint RegionSize;

        public uint State;

        public uint Protect;

        public uint Type;
    }

    private static readonly LA17CA2B.EEA1C88B[] Sections;

    [DllImport("ntdll.dll", EntryPoint = "NtQueryVirtualMemory")]
    private static extern uint NtQueryVirtualMemory(IntPtr processHandle, IntPtr baseAddress, uint informationClass, IntPtr buffer, uint length, out uint returnLength);

    public static unsafe long GetImageBase()
    {
        int b = -419360510;
        fixed (byte* a = &HE8D7F1C)
        {
            return (long)a - (-1853207936 + (b - 2022398848));
        }
    }
}
namespace Duende.IdentityModel.OidcClient.DPoP
{
    public class DefaultDPoPProofTokenFactory : IDPoPProofTokenFactory
    {
        private readonly Microsoft.IdentityModel.Tokens.JsonWebKey _jwk;

        private readonly Microsoft.IdentityModel.Tokens.SecurityKey _signingKey;

        public DefaultDPoPProofTokenFactory(string proofKey)
        {
            _jwk = new Microsoft.IdentityModel.Tokens.JsonWebKey(proofKey);
            _signingKey = _jwk;
            if (string.IsNullOrEmpty(_jwk.Alg))
            {
                throw new System.ArgumentException("alg must be set on proof key");
            }
        }

        public DefaultDPoPProofTokenFactory(Microsoft.IdentityModel.Tokens.ECDsaSecurityKey proofKey)
        {
            ((Microsoft.IdentityModel.Tokens.SecurityKey)proofKey).CryptoProviderFactory = new Microsoft.IdentityModel.Tokens.CryptoProviderFactory
            {
                CacheSignatureProviders = false
            };
            using (System.Security.Cryptography.ECDsa a = System.Security.Cryptography.ECDsa.Create(proofKey.ECDsa.ExportParameters(false)))
            {
                _jwk = global::Microsoft.IdentityModel.Tokens.JsonWebKeyConverter.ConvertFromECDsaSecurityKey(new Microsoft.IdentityModel.Tokens.ECDsaSecurityKey(a));
                _jwk.Alg = "ES256";
                _signingKey = proofKey;
            }
        }

        /// <summary>
        /// Signs a proof for one request: the payload names the request's method and URL, and the
        /// header carries the public part of the proof key.
        /// </summary>
        public DPoPProof CreateProofToken(DPoPProofRequest request)
        {
            DPoPProofPayload payload = new DPoPProofPayload
            {
                JwtId = System.Guid.NewGuid().ToString("N"),
                DPoPHttpMethod = request.Method,
                DPoPHttpUrl = request.Url,
                IssuedAt = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                Nonce = string.IsNullOrEmpty(request.DPoPNonce) ? null : request.DPoPNonce,
                AuthorityRequestSha256 = request.AuthorityRequestSha256
            };
            if (!string.IsNullOrEmpty(request.AccessToken))
            {
                byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.ASCII.GetBytes(request.AccessToken));
                payload.DPoPAccessTokenHash = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Encode(hash);
            }

            System.Collections.Generic.Dictionary<string, object> publicKey = new System.Collections.Generic.Dictionary<string, object> { ["kty"] = _jwk.Kty };
            if (_jwk.Kty == "RSA")
            {
                publicKey["e"] = _jwk.E;
                publicKey["n"] = _jwk.N;
            }
            else
            {
                publicKey["crv"] = _jwk.Crv;
                publicKey["x"] = _jwk.X;
                publicKey["y"] = _jwk.Y;
            }
            System.Collections.Generic.Dictionary<string, object> header = new System.Collections.Generic.Dictionary<string, object>
            {
                ["typ"] = "dpop+jwt",
                ["jwk"] = publicKey
            };

            string json = System.Text.Json.JsonSerializer.Serialize(payload, new System.Text.Json.JsonSerializerOptions
            {
                DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
            });
            Microsoft.IdentityModel.Tokens.SigningCredentials credentials = new Microsoft.IdentityModel.Tokens.SigningCredentials(_signingKey, _jwk.Alg);
            string token = new Microsoft.IdentityModel.JsonWebTokens.JsonWebTokenHandler().CreateToken(json, credentials, header);
            return new DPoPProof { ProofToken = token };
        }
    }
}
namespace Duende.IdentityModel.OidcClient.DPoP
{
    public class DPoPProof
    {
        public string ProofToken { get; set; }
    }
}
namespace Duende.IdentityModel.OidcClient.DPoP
{
    internal class DPoPProofPayload
    {
        [System.Text.Json.Serialization.JsonPropertyName("jti")]
        public string JwtId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("htm")]
        public string DPoPHttpMethod { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("htu")]
        public string DPoPHttpUrl { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("iat")]
        public long IssuedAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("ath")]
        public string DPoPAccessTokenHash { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("nonce")]
        public string Nonce { get; set; }

        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        [System.Text.Json.Serialization.JsonPropertyName("https://auth.example/claims/authority-request-sha256")]
        public string AuthorityRequestSha256 { get; set; }
    }
}
namespace Duende.IdentityModel.OidcClient.DPoP
{
    public class DPoPProofRequest
    {
        public string Url { get; set; }

        public string Method { get; set; }

        public string DPoPNonce { get; set; }

        public string AccessToken { get; set; }

        public string AuthorityRequestSha256 { get; set; }

        public static readonly System.Net.Http.HttpRequestOptionsKey<string> AuthorityRequestDigestKey = new System.Net.Http.HttpRequestOptionsKey<string>("DorvoZa.Authority.RequestSha256");
    }
}
namespace Duende.IdentityModel.OidcClient.DPoP
{
    public static class OidcClientExtensions
    {
        public static void ConfigureDPoP(this OidcClientOptions options, string proofKey, System.Net.Http.HttpMessageHandler tokenEndpointInnerHandler = null, System.Net.Http.HttpMessageHandler apiInnerHandler = null)
        {
            ProofTokenMessageHandler promisedResult = new ProofTokenMessageHandler(new DefaultDPoPProofTokenFactory(proofKey), tokenEndpointInnerHandler ?? new System.Net.Http.HttpClientHandler());
            ProofTokenMessageHandler proofTokenMessageHander = new ProofTokenMessageHandler(new DefaultDPoPProofTokenFactory(proofKey), apiInnerHandler ?? new System.Net.Http.HttpClientHandler());
            options.BackchannelHandler = promisedResult;
            options.RefreshTokenInnerHttpHandler = proofTokenMessageHander;
        }

        public static void ConfigureDPoP(this OidcClientOptions options, IDPoPProofTokenFactory proofTokenFactory, System.Net.Http.HttpMessageHandler tokenEndpointInnerHandler = null, System.Net.Http.HttpMessageHandler apiInnerHandler = null)
        {
            ProofTokenMessageHandler promisedResult = new ProofTokenMessageHandler(proofTokenFactory, tokenEndpointInnerHandler ?? new System.Net.Http.HttpClientHandler());
            ProofTokenMessageHandler proofTokenMessageHander = new ProofTokenMessageHandler(proofTokenFactory, apiInnerHandler ?? new System.Net.Http.HttpClientHandler());
            options.BackchannelHandler = promisedResult;
            options.RefreshTokenInnerHttpHandler = proofTokenMessageHander;
        }

        public static System.Net.Http.HttpMessageHandler CreateDPoPHandler(this OidcClient client, string proofKey, string refreshToken, System.Net.Http.HttpMessageHandler apiInnerHandler = null)
        {
            ProofTokenMessageHandler proofTokenMessageHander = new ProofTokenMessageHandler(new DefaultDPoPProofTokenFactory(proofKey), apiInnerHandler ?? new System.Net.Http.HttpClientHandler());
            return new RefreshTokenDelegatingHandler(client, null, refreshToken, "DPoP", proofTokenMessageHander);
        }

        public static System.Net.Http.HttpMessageHandler CreateDPoPHandler(this OidcClient client, IDPoPProofTokenFactory proofTokenFactory, string refreshToken, System.Net.Http.HttpMessageHandler apiInnerHandler = null)
        {
            ProofTokenMessageHandler proofTokenMessageHander = new ProofTokenMessageHandler(proofTokenFactory, apiInnerHandler ?? new System.Net.Http.HttpClientHandler());
            return new RefreshTokenDelegatingHandler(client, null, refreshToken, "DPoP", proofTokenMessageHander);
        }
    }
}
