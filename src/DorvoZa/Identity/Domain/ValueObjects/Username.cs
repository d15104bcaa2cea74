/*
 * Holds a non-blank username of at least three characters, stored trimmed. The length check counts
 * any surrounding whitespace, which is then removed.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record Username
    {
        public string Value { get; }

        public Username(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("Username cannot be empty");

            if (value.Length < 3)
                throw new ArgumentException("Username must be at least 3 characters");

            Value = value.Trim();
        }

        public override string ToString() => Value;
    }
}
