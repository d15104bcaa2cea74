/*
 * Declares a sealed service class whose only state is a read-only HttpClient.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using DorvoZa.Web.Identity.Models;                 // AuthResult
using DorvoZa.Web.Identity.Models.Apps;
using Duende.IdentityModel.Client;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Web.Identity.Services.Apps
{
    public sealed class AppsAuthService 
    {
        /// <summary>
        /// Because it is readonly, it can be assigned only in a field initializer or a constructor.
        /// </summary>
        private readonly HttpClient _http;
    }
}
