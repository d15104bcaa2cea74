namespace DorvoZa.Identity
{
    public partial class Redirect
    {
        /// <summary>
        /// The address the listener binds (scheme, host and port); the constructor's argument replaces it.
        /// </summary>
        public string RedirectUrl { get; private set; } = "http://127.0.0.1:7890";
    }
}
