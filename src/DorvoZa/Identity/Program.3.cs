using System.IO.Compression;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using NetSparkleUpdater;

namespace DorvoZa.Identity;

public static partial class Program
{
}
