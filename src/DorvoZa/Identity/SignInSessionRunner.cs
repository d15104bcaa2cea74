using System;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

/// <summary>
/// Runs one sign-in session.
/// </summary>
internal static class SignInSessionRunner
{
    /// <summary>
    /// Executes the sign-in action and returns the session it produces.
    /// </summary>
    /// <param name="signInAction">Action that performs sign-in work.</param>
    public static SignInSession Run(Func<SignInSession> signInAction)
    {
        // Throws before running anything, so a null action never counts as a started session.
        ArgumentNullException.ThrowIfNull(signInAction);

        return signInAction();
    }
}
