using System;

namespace DorvoZa.Identity;

/// <summary>
/// Base class for identity authentication errors.
/// </summary>
public class IdentityAuthException : System.Exception
{
    /// <summary>
    /// Initializes a new instance with a default message.
    /// </summary>
    public IdentityAuthException()
        : base("Authentication failed.")
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message.
    /// </summary>
    public IdentityAuthException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message and inner exception.
    /// </summary>
    public IdentityAuthException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>
/// Exception for user consent related errors.
/// </summary>
public class IdentityConsentException : IdentityAuthException
{
    /// <summary>
    /// Initializes a new instance with a default consent error message.
    /// </summary>
    public IdentityConsentException()
        : base("Consent error.")
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message.
    /// </summary>
    public IdentityConsentException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message and inner exception.
    /// </summary>
    public IdentityConsentException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>
/// Exception for local HTTP callback related errors during authentication.
/// </summary>
public class IdentityHttpException : IdentityAuthException
{
    /// <summary>
    /// Initializes a new instance with a default HTTP error message.
    /// </summary>
    public IdentityHttpException()
        : base("HTTP error during authentication.")
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message.
    /// </summary>
    public IdentityHttpException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message and inner exception.
    /// </summary>
    public IdentityHttpException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>
/// Exception for local browser callback server errors.
/// </summary>
public class IdentityBrowserException : IdentityAuthException
{
    /// <summary>
    /// Initializes a new instance with a default browser callback error message.
    /// </summary>
    public IdentityBrowserException()
        : base("Sign in did not complete in the browser. Keep a browser tab from this app open while signing in, then try again.")
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message.
    /// </summary>
    public IdentityBrowserException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance with the provided message and inner exception.
    /// </summary>
    public IdentityBrowserException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}
