using System;

namespace DorvoZa.Identity.Exceptions
{
    /// <summary>A token's claims could not be decoded into the expected values.</summary>
    public class JWTDecodeException : Exception
    {
        public JWTDecodeException(string message) : base(message)
        {
        }
    }
}
