/*
 * Lists the client's sign-in states, from Unknown through SignedIn.
 */
namespace DorvoZa.UI.Client.Services;

public enum AuthState
{
    Unknown,
    Checking,
    NoConnection,
    SignedOut,
    SignedIn
}
