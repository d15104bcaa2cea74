/*
 * Builds a web host from the command-line arguments with default settings and runs it, adding no
 * services, middleware or endpoints.
 */
using SyriRix.Api.Services;
using SyriRix.Api.Models;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
app.Run();
