using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Utilities for LOCALLY (without API calls) reading and querying claims within an Access Token
    /// </summary>
    public class AccessToken
    {
        #region Scopy
        /// <summary>
        /// Checks whether an access token is scoped for the requested API. 
        /// This method deliberately allows a check of both JWT format and BBRest return objects.
        /// </summary>
        /// <param name="token">the access token or BBRest object</param>
        /// <param name="apiName">the name of the API you intend to target using the token</param>
        /// <param name="allowedScopes">the list of scopes allowed by the API</param>
        public static bool IsTokenScoped(string? token, string apiName, List<string>? allowedScopes)
        {
            // Tokens shorter than ten characters are rejected before any parsing, so a short
            // string never reaches the readers, which throw on malformed input.
            if(token == null)
                return false;
            else if(token.Length < 10) 
                return false;


            // A null or empty scope list can never match, so the token is not read at all.
            if(allowedScopes == null)
                return false;
            else if(allowedScopes.Count == 0) 
                return false;

            // Exactly three dot-separated parts are read as a plain JWS; any other count goes to
            // the JWE-C reader, which throws unless there are five. Reader exceptions reach the
            // caller rather than becoming false.
            var claims = token.Split('.').Length == 3 ? AccessToken.ReadJWSClaims(token) : AccessToken.ReadJWECClaims(token);
            if(claims == null) 
                return false;

            return Scope.Check(apiName, claims.ToList(), allowedScopes);
        }


        /// <summary>
        /// Checks whether an access token has a specified scope.
        /// </summary>
        /// <param name="token">the claims object from within an access token</param>
        /// <param name="neededScope">the name of the scope to check for</param>
        public static bool HasScope(string? token, string neededScope)
        {
            if(token == null)
                return false;
            else if(token.Length < 10) 
                return false;


            if(neededScope == null)
                return false;
            else if(neededScope.Length == 0) 
                return false;

            var claims = token.Split('.').Length == 3 ? AccessToken.ReadJWSClaims(token) : AccessToken.ReadJWECClaims(token);
            if(claims == null) return false;

            // Claims are built one per top-level payload key, so at most one "scope" claim is
            // expected; a list holding two would make SingleOrDefault throw.
            var claim = claims?.SingleOrDefault(x => x.Type.Equals("scope"));
            if(claim == null)
                return false;

            // The scope claim is a space-separated list matched exactly and case-sensitively, e.g.
            // "can:send diag_id_message:send" contains "can:send" but not "can".
            var tokenScopes = claim.Value.Split(' ');
            bool hasScope = false;

            foreach(string s in tokenScopes) 
            {
                if(s == neededScope) 
                {
                    hasScope = true;
                    break; 
                }
            }
            
            return hasScope;
        }
        #endregion

        /// <summary>
        /// Reads the claims within a JWE-C access token that has five encoded parts, and uses the NewtonSoft library for deserialization.
        /// </summary>
        /// <param name="token">An access token, which may be an encrypted or decrypted representation of a string containing a JWE-C.</param>
        /// <returns>A deserialized JWT payload as a list of claims</returns>
        /// <exception cref="Exception"></exception>
		/// <exception cref="Newtonsoft.Json.JsonException"></exception>
		/// <seealso cref="ReadJWSClaims"/>
		/// <seealso cref="JwtVerifier.ValidateAccessToken"/>
        public static List<Claim>? ReadJWECClaims(string token)
        {
            var partsRaw = token.Split('.');

            // The part count is checked here because Decode would otherwise accept three parts and
            // the payload index below assumes five.
            if (partsRaw.Length != 5)
                throw new Exception("Invalid JWT with missing parts. A correct access token or token fragment has four base64-encoded parts: header, key, payload, and validation");

            var parts = AccessToken.Decode(token);

            if (parts == null)
                throw new Exception("Invalid JWT with missing parts (perhaps a JWS/JWT rather than a JWE)");

            var claims = new List<Claim>();
            // JObject.Parse throws on text that is not JSON, so a fourth part that does not decode
            // to JSON surfaces as a Newtonsoft exception.
            var payloadJson = Newtonsoft.Json.Linq.JObject.Parse(parts[3]);

            if (payloadJson == null)
                throw new Newtonsoft.Json.JsonException("Unable to deserialize the claims in the access token.");

            if (payloadJson is not null)
            {
                foreach (var pair in payloadJson)
                {
                    var claimType = pair.Key;

                    var claimValue = pair.Value;

                    if (claimValue is not null)
                    {
                        // Nested objects and arrays become their JSON text, so an array-valued
                        // claim yields one Claim holding the JSON text, not one Claim per element.
                        claims.Add(new Claim(claimType, claimValue.ToString()));
                    }
                }
            }
            return claims;
        }


        /// <summary>
        /// Reads the claims in a JWS (plain) style token that has three encoded parts, using the Microsoft token readers.
        /// </summary>
        /// <param name="tokenPlainText">A plain JWS/JWT access token.</param>
        /// <seealso cref="ReadJWECClaims"/>
        /// <exception cref="Exception"></exception>
        public static List<Claim>? ReadJWSClaims(string tokenPlainText)
        {
            var tokenHandler = new JwtSecurityTokenHandler();

            // ReadJwtToken only parses: signature, issuer and lifetime are not checked, and
            // malformed input throws rather than returning null.
            var jwtToken = tokenHandler.ReadJwtToken(tokenPlainText);

            if (jwtToken == null)
                throw new Exception("Invalid JWT with missing parts. A correct access token or token fragment has three base64-encoded parts: header, payload, and signature");

            var claims = new List<Claim>();
            // The payload is reserialized and reparsed so both readers turn each top-level key
            // into one Claim in the same way.
            var payloadJson = Newtonsoft.Json.Linq.JObject.Parse(jwtToken.Payload.SerializeToJson());

            if (payloadJson is not null)
            {
                foreach (var pair in payloadJson)
                {
                    var claimType = pair.Key;

                    var claimValue = pair.Value;

                    if (claimValue is not null)
                    {
                        claims.Add(new Claim(claimType, claimValue.ToString()));
                    }
                }
            }
            return claims;

        }




        /// <summary>
        /// This is to decode an encrypted token fragment, using base 64 and UTF8 encodings.
        /// </summary>
        static string[]? Decode(string fragment)
        {
            string[] parts = fragment.Split('.');
            if (parts.Length == 5)
            {
                List<string> decoded = new List<string>();
                for (int i = 0; i < 5; i++)
                {
                    if (i < 2)
                    {
                        // Parts 0, 1 and 3 are base64url-decoded to UTF-8 text; parts 2 and 4 stay
                        // encoded. Index 3 is the part ReadJWECClaims parses as JSON.
                        decoded.Add(Encoding.UTF8.GetString(DecodePart(parts[i])));
                    }
                    else if (i == 3)
                    {
                        decoded.Add(Encoding.UTF8.GetString(DecodePart(parts[i])));
                    }
                    else
                    {
                        decoded.Add(parts[i]);
                    }
                }
                return decoded.ToArray();
            }
            if (parts.Length == 3)
            {
                var decoded = Encoding.UTF8.GetString(DecodePart(parts[1]));
                // For three parts only the middle payload is decoded; header and signature stay
                // encoded.
                return [parts[0], decoded, parts[2]];
            }
            return null;
        }


        /// <summary>
        /// This is to decode using base 64, a raw byte array.
        /// </summary>
        static byte[] DecodePart(string part)
        {
            // This padding business is why the decoder needs to be MIME.
            // https://stackoverflow.com/questions/30588816/why-is-base64-math-mod-4-evaluating-a-string-can-never-be-less-than-zero
            var padding = part.Length % 4;
            // Base64url drops trailing '=', so the length is padded back to a multiple of four,
            // e.g. 22 characters gain "==" to make 24. A remainder of one is not valid base64 and
            // FromBase64String throws.
            if (padding > 0)
            {
                part += new string('=', 4 - padding);
            }
            // Base64url uses '-' and '_' where standard base64 uses '+' and '/'.
            var base64 = part.Replace('_', '/').Replace('-', '+');    // Don't forget to put + and / back. Otherwise you get "- is not a valid Base 64 String".
            return Convert.FromBase64String(base64); // Convert the string to a byte array
        }


    }
}
