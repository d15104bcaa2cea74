namespace DorvoZa.Identity.Configs
{
    public partial class Constants
    {
        /// <summary>
        /// User names of ASCII letters only, at least two of them (the same rule as
        /// AccountController's LetterOnlyRegex).
        /// </summary>
        public const string IsUserNameLetterOnly = "^[a-zA-Z]{2,}$";
    }
}
