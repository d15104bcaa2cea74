using System.Net.Http.Json;
using System.Text.Json;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity
{
    public partial class Premium
    {

    }
}
