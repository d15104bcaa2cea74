using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Net.NetworkInformation;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Extensions;
using System.Security.Claims;
using Microsoft.IdentityModel;
using System.Web;
public partial class F29A8F0A {
}
