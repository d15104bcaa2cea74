/*
 * Holds a password of at least eight characters. It is not trimmed, so surrounding spaces count
 * toward the length and are kept. Eight spaces fail the earlier blank check, not the length check.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record Password
    {
        public string Value { get; }

        public Password(string password)
        {
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("Password cannot be empty");

            if (password.Length < 8)
                throw new ArgumentException("Password must be at least 8 characters");

            Value = password;
        }

        public override string ToString() => Value;
    }
}
