namespace DorvoZa.Endpoints.Services.Exceptions;

/// <summary>The upload token of an e-mail address cannot be given out (its request was rejected).</summary>
public class LicenseUploadException(string message) : Exception(message);

/// <summary>The e-mail address has not asked for an upload token.</summary>
public class UploadTokenRequiredException(string message) : Exception(message);
