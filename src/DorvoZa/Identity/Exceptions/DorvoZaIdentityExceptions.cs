/*
 * Defines six exception types, each deriving directly from Exception with the standard message,
 * inner-exception and serialization constructors that simply pass through to the base class. Only
 * FailedToRegisterUserException adds behavior: a constructor that takes an Identity result and
 * folds every error description into the exception message through BuildMessage, so one thrown
 * exception carries all registration failures.
 */
using Microsoft.AspNetCore.Identity;
using System.Runtime.Serialization;

namespace DorvoZa.Identity.Exceptions
{
    public class DeveloperNotFoundException : Exception
    {
        public DeveloperNotFoundException() : base() { }

        public DeveloperNotFoundException(string message) : base(message) { }

        public DeveloperNotFoundException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Rebuilds the exception from serialized data; being protected, only the runtime's
        /// serialization path or subclasses can reach it. The same pattern repeats in every type
        /// below.
        /// </summary>
        protected DeveloperNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class ProductNotFoundException : Exception
    {
        public ProductNotFoundException() : base() { }

        public ProductNotFoundException(string message) : base(message) { }

        public ProductNotFoundException(string message, Exception inner) : base(message, inner) { }

        protected ProductNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class LicenseNotFoundException : Exception
    {
        public LicenseNotFoundException() : base() { }

        public LicenseNotFoundException(string message) : base(message) { }

        public LicenseNotFoundException(string message, Exception inner) : base(message, inner) { }

        protected LicenseNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class LicensesException : Exception
    {
        public LicensesException() : base() { }

        public LicensesException(string message) : base(message) { }

        public LicensesException(string message, Exception inner) : base(message, inner) { }

        protected LicensesException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class UserNotFoundException : Exception
    {
        public UserNotFoundException() : base() { }

        public UserNotFoundException(string message) : base(message) { }

        public UserNotFoundException(string message, Exception inner) : base(message, inner) { }

        protected UserNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class FailedToRegisterUserException : Exception
    {
        public FailedToRegisterUserException() : base() { }

        public FailedToRegisterUserException(string message) : base(message) { }

        /// <summary>
        /// Only the combined text is kept: no inner exception is set and the IdentityResult object
        /// itself is not stored. identityResult must be non-null, because BuildMessage reads its
        /// Errors directly.
        /// </summary>
        public FailedToRegisterUserException(string message, Microsoft.AspNetCore.Identity.IdentityResult identityResult) : base(BuildMessage(message, identityResult)) { }

        public FailedToRegisterUserException(string message, Exception inner) : base(message, inner) { }

        protected FailedToRegisterUserException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Example: message "Registration failed" with errors "Too short." and "Name taken." yields
        /// "Registration failed \nToo short.\nName taken.", with a space before the first newline.
        /// </summary>
        private static string BuildMessage(string message, Microsoft.AspNetCore.Identity.IdentityResult identityResult)
        {
            // With no errors the loop adds nothing, leaving the message followed by one trailing
            // space.
            string identityResultErrorList = string.Empty;

            foreach (Microsoft.AspNetCore.Identity.IdentityError error in identityResult.Errors)
            {
                identityResultErrorList += $"\n{error.Description}";
            }

            return $"{message} {identityResultErrorList}";
        }
    }
}
