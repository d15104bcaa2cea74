using DorvoZa.Identity;

namespace DorvoZa.Data;

public partial class ConvertAnonymousData
{
    internal readonly HttpClient _client = new();

    /// <summary>The API session check, done by the forum client over this class's HttpClient.</summary>
    public Task<string> CheckJwtAsync(string uname, string pword) => new IdentityApiService(_client).CheckJwtAsync(uname, pword);
}
