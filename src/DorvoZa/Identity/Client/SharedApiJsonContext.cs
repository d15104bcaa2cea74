// ReSharper disable ConvertToConstant.Local

using System.Text.Json.Serialization;
using DorvoZa.Identity.Models;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Client;

#pragma warning restore CA1854, CA1861

[JsonSerializable(typeof(IdentityProfile))]
[JsonSerializable(typeof(TokenResponse))]
[JsonSourceGenerationOptions(WriteIndented = true)]
// ReSharper disable once PartialTypeWithSinglePart
internal partial class SharedApiJsonContext: JsonSerializerContext{}
