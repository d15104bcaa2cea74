/*
 * Keeps a base URL, using a local default when it is null or empty, and passes the HTTP client on
 * to the base class.
 */
using System.Net.Http;
using System.Net.Security;       //For RemoteCertificateValidationCallback
using System.Security.Cryptography.X509Certificates;    //For X509Chain and X509Certificate2
using System.Text;               //For UTF8Encoding
using System.Text.Json;          //For JsonSerializer
using System.Text.Json.Serialization;
using Duende.IdentityModel.Client;

namespace DorvoZa.Identity.Client;

/// <summary>
/// Connection to CafeUserProfile host
/// </summary>
public partial class BramevanSfvClient : BramevanSfvClientBase
{
    private string _baseUrl;

    public BramevanSfvClient(string baseUrl, HttpClient httpClient) : base(httpClient)
    {
        _baseUrl = baseUrl;
        // A whitespace-only address is not empty, so it is kept as given.
        if (string.IsNullOrEmpty(_baseUrl))
            _baseUrl = "https://localhost:63750";
    }

#pragma warning disable IDE1006
   /// <summary>
   /// If MS is null, ISSUER is null, but APIURL's interpolation yields an empty string.
   /// </summary>
   private string ISSUER { get => MS; }
   private string APIURL { get => $"{MS}"; }
#pragma warning restore IDE1006
}
