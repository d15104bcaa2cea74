using System.IO.Compression;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

[JsonSerializable(typeof(UpdateCheckData))]
[JsonSerializable(typeof(DownloadInstallPackageData))]
[JsonSerializable(typeof(AuthLoginData))]
[JsonSerializable(typeof(AuthLoginResult))]
[JsonSerializable(typeof(AuthMe))]
[JsonSerializable(typeof(AuthLogout))]
[JsonSerializable(typeof(SubscriptionType))]
// System types:
[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(int))]
[JsonSerializable(typeof(double))]
[JsonSerializable(typeof(float))]
[JsonSerializable(typeof(long))]
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(uint))]
// Collections:
[JsonSerializable(typeof(Dictionary<string, string>))]
[JsonSerializable(typeof(Dictionary<string, int>))]
[JsonSerializable(typeof(List<string>))]
[JsonSerializable(typeof(List<int>))]
public partial class AppJsonContext : JsonSerializerContext
{
}
