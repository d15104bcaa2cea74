using System.Security.Claims;

namespace DorvoZa.Identity.ESI.JWT
{
    /// <summary>
    /// Non cannonical EVE Online specific claims.
    /// </summary>
    /// <remarks>The cananonical claims can be found in the .Net System.Security.Claims.ClaimTypes</remarks>
    public static class EVEStandardEVEClaims
    {

        /// <summary>
        /// Name claim. The name of this subject.
        /// </summary>
        public static readonly string Name = "name";

        /// <summary>
        /// The Tenant of the character.
        /// </summary>
        public static readonly string Tenant = "tnt";

        /// <summary>
        /// Claim type for time in TQ. It is never read in this part of the code.
        /// </summary>
        public static readonly string TimeInTQ = "timeInTQ";

        /// <summary>
        /// The time to retire the issued token.
        /// </summary>
        public static readonly string ExpiresIn = "exp";

        /// <summary>
        /// The version of the standard EVE SSO Tokens.
        /// </summary>
        public static readonly string Version = "ver";
        
        /// <summary>
        /// On whose behalf the cllaims has been issued, The identity of the resource owner.
        /// </summary>
        public static readonly string Owner = "owner";

        /// <summary>
        /// The intended audience/s for the claim.
        /// </summary>
        public static readonly string Audience = "aud";

        /// <summary>
        /// Part of the JSON web token specification. Scope of the oicd client request.
        /// </summary>
        public static readonly string Scope = "scp";
        /// <summary>
        /// The JWT "azp" claim, which names the authorized party. The field name does not match the
        /// claim it holds.
        /// </summary>
        public static readonly string Address = "azp";

        /// <summary>
        /// The issuer of the token.
        /// </summary>
        public static readonly string Issuer = "iss";

        /// <summary>
        /// From JWT specification - issued at time
        /// </summary>
        public static readonly string IssuedAt = "iat";

        /// <summary>
        /// Claim type "lcid". It is never read during profile extraction.
        /// </summary>
        public static readonly string LCID = "lcid";
    }
}
