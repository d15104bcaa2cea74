/*
 * Wraps an email address: blank input, or text lacking an "@" or a ".", throws ArgumentException,
 * and the trimmed text is stored.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record Email
    {
        public string Value { get; }

        public Email(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new ArgumentException("Email cannot be empty");

            if (!email.Contains("@") || !email.Contains("."))
                throw new ArgumentException("Invalid email format");

            Value = email.Trim();
        }

        public override string ToString() => Value;
    }
}
