/*
 * Holds a non-blank identity provider name, stored trimmed; blank or whitespace-only input throws
 * ArgumentException, and record equality compares the trimmed Value.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record IdentityProvider
    {
        public string Value { get; }

        public IdentityProvider(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("IdentityProvider cannot be empty");

            Value = value.Trim();
        }

        public override string ToString() => Value;
    }
}
