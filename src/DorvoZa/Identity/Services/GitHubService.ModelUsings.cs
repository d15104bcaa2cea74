using System.Net.Http;
using System.Text.Json;
using System.Security.Cryptography;
using DorvoZa.Common.Models;
using DorvoZa.Core.Models;
using DorvoZa.Identity.Security;

namespace DorvoZa.Identity.Services;

public partial class GitHubService
{
}
