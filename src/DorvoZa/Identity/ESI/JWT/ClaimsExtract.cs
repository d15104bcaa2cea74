/*
 * Fills a CharacterInfo from a principal's audience, subject, name and owner claims, leaving a
 * field at its default when its claim is missing. GetCharacterIDFromKey parses the CharacterKey
 * that Create sets, so Create must run first.
 */
using DorvoZa.Identity.Exceptions;
using DorvoZa.Identity.Models;
using System.Security.Claims;

namespace DorvoZa.Identity.ESI.JWT
{
    public static class ClaimsExtract
    {
        public static void ToOwner(CharacterInfo characterInfo, string ownerHash)
        {
            characterInfo.Owner = ownerHash;
        }

        public static CharacterInfo Create(ClaimsPrincipal claimsPrincipal)
        {
            var characterInfo = new CharacterInfo();
            var clientClaim = claimsPrincipal.FindFirst(EVEStandardEVEClaims.Audience);
            if (clientClaim != null)
            {
                characterInfo.ClientID = clientClaim.Value;
            }

            // The subject is tried under its raw "sub" name first, then under the mapped name
            // identifier type.
            var valKey = claimsPrincipal.FindFirst("sub") ?? claimsPrincipal.FindFirst(ClaimTypes.NameIdentifier);
            if (valKey != null && !string.IsNullOrEmpty(valKey.Value))
            {
                // Expects at least three colon-separated parts: the third becomes the key and the
                // GUID keeps only the first three, so "A:B:123:x" gives key "123" and GUID
                // "A:B:123".
                var parts = valKey.Value.Split(':');
                characterInfo.CharacterKey = parts[2];
                characterInfo.GUID = $"{parts[0]}:{parts[1]}:{parts[2]}";
            }

            // extract the name since it is a custome claims type
            var valName = claimsPrincipal.FindFirst(EVEStandardEVEClaims.Name);
            if (valName != null)
            {
                characterInfo.Name = valName.Value;
            }

            var valOwner = claimsPrincipal.FindFirst(EVEStandardEVEClaims.Owner);
            if (valOwner != null)
            {
                characterInfo.Owner = valOwner.Value;
            }

            return characterInfo;
        }

        public static long GetCharacterIDFromKey(CharacterInfo characterInfo)
        {
            // A key that was never set stays empty, so the parse fails and this throws.
            if (long.TryParse(characterInfo.CharacterKey, out long charId))
            {
                return charId;
            }
            throw new JWTDecodeException("can not decode characterKey to int");
        }
    }
}
