/*
 * Holds a non-blank external identifier, stored trimmed; record equality compares the trimmed
 * Value, so " abc " and "abc" are equal.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record ExternalId
    {
        public string Value { get; }

        public ExternalId(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("ExternalId cannot be empty");

            Value = value.Trim();
        }

        public override string ToString() => Value;
    }
}
