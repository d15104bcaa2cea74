using DorvoZa.Core.Interfaces;
using DorvoZa.Core.Models;
using DorvoZa.Identity.Security;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.DPoP;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;

using Duende.IdentityModel.OidcClient.Infrastructure;
using System.IO.Compression;

namespace DorvoZa.Identity.Services;

public partial class GitHubService
{
}
