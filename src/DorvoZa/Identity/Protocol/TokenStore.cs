using DorvoZa.Identity.Data.Db;

namespace DorvoZa.Identity.Protocol;

/// <summary>The token store the host hands out through DI; same file as <see cref="Store.Instance"/>.</summary>
public sealed class TokenStore : Store
{
}
