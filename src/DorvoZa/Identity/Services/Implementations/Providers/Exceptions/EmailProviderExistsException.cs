namespace DorvoZa.Identity.Services.Implementations.Providers.Exceptions;

/// <summary>The e-mail address already has an approved upload token.</summary>
public class EmailProviderExistsException(string email) : Exception($"'{email}' already has authorization");
