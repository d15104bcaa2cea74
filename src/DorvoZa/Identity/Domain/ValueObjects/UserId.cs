/*
 * Wraps a Guid user id, rejecting Guid.Empty with an ArgumentException; ToString gives the Guid's
 * default string form.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record UserId
    {
        public Guid Value { get; }

        public UserId(Guid value)
        {
            if (value == Guid.Empty)
                throw new ArgumentException("UserId cannot be empty");

            Value = value;
        }

        public override string ToString() => Value.ToString();
    }
}
