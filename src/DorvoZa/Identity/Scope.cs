using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace DorvoZa.Identity
{
    /// <summary>
    /// A class that encapsulates helper methods for login-session scopes.  Also keeps the catalog of scope names.
    /// </summary>
    public static class Scope
    {
        #region Constants
        /// <summary>
        /// The scope name that corresponds to a single BB-tuner reprogramming case.
        /// </summary>
        public const string Case = "arnoldcase:read";

        /// <summary>
        /// The scope name that corresponds to any number of BB-tuner cases.
        /// </summary>
        public const string Cases = "arnoldcase:read_assigned";
        
        /// <summary>
        /// The scope name corresponding to the ability to issue pin-10 device messages.
        /// </summary>
        public const string Can = "can:send";

        /// <summary>
        /// The scope corresponding to the ability to issue pin-3 device messages using the JPN folder and format.
        /// </summary>
        public const string JpnFolder = "isotp-file:save_jpn";

        /// <summary>
        /// The scope corresponding to the ability to issue pin-3 device messages using TOSA1.0 directives.
        /// </summary>
        public const string Tosa = "isotp-file:save_tosa";

        /// <summary>
        /// The scope, as of 2026-04-10, corresponding to the ability to issue id-retrieval events to the device / CDF47.
        /// </summary>
        public const string DiagIdmessage = "diag_id_message:send";

		/// <summary>
		/// The scope corresponding to making changes to an existing reprogramming case, or to change the status of a case.
		/// </summary>
		public const string CaseWrite = "arnoldcase:write";

        /// <summary>
        /// The scope corresponding to the acceptance of a vehicle card.
        /// </summary>
		public const string VehicleCard = "arnoldvehiclecard:read";

        /// <summary>
        /// The scope corresponding to the ability to grant case permission to upload device messages.
        /// </summary>
        public const string GrantCasePermission = "arnoldcase_permission:add";

        /// <summary>
        /// The additional scope that's needed to allow software to access offline items.
        /// </summary>
		public const string Offline = "offline_access";

		#endregion


		/// <summary>
		/// This helper method is given an API name, an access token, and a list of scopes allowed by that API; then returns
		/// whether the access token has scopes that match the API and a scope that the API accepts.
		/// </summary>
		/// <param name="apiScopeName">API name. Used to combine the strings 'apiScopeName' + ":"" to find the API name in an access token fragment claim</param>
		/// <param name="tokenClaims">Claims from JSON Web Keyset</param>
		/// <param name="acceptedScopes">Scopes allowed by the API</param>
		/// <seealso cref="Scope.TokenHasScope(string, JwtSecurityToken)"/>
		public static bool Check(string? apiScopeName, IList<System.Security.Claims.Claim> tokenClaims, IList<string>? acceptedScopes)
		{
			// No accepted scopes means no access, whatever the token holds.
			if (acceptedScopes == null) return false;
			if (acceptedScopes.Count == 0) return false;
			// A null or empty API name grants access without looking at the token.
			if (apiScopeName == null) return true;
			if (apiScopeName.Length == 0) return true;


			// A fresh token is assembled so that only the selected identity claims and the scope
			// reach TokenHasScope.
			var jwt = new JwtSecurityToken();

			jwt.Payload.Clear();

			foreach (var claimType in new[] { "sub", "Email", "Phone", "AuthSource" })
			{
				// SingleOrDefault throws if the claim list holds two claims of any one of these
				// types.
				var claim = tokenClaims.SingleOrDefault(x => x.Type == claimType);
				if (claim != null) jwt.Payload.AddClaim(claim);
			}

			if (!(acceptedScopes is null))
				foreach (string s in tokenClaims.Where(x => x.Type == "scope").Select(x => x.Value))
				{
					// Several "scope" claims are joined with spaces into one string, e.g. "a:read"
					// and "b:send" become "a:read b:send".
					if (jwt.Payload.FirstOrDefault(x => x.Key.Equals("scope")).Key is not null)
						jwt.Payload["scope"] = string.Concat(jwt.Payload["scope"], " ", s);
					else
						jwt.Payload["scope"] = s;
				}

			// The result depends only on the API name and the assembled token.
			return Scope.TokenHasScope(apiScopeName, jwt);
		}








		/// <summary>
		/// This helper method is given an API name, and an access token (not a list of claims); then returns
		/// whether the access token has scopes that match the API and a scope that the API accepts.
		/// </summary>
		/// <param name="apiName">API name. Used to combine the strings 'apiName' + ":"" to find the API name in an access token fragment claim</param>
		/// <param name="accessToken">Claims from JSON Web Keyset</param>
		/// <param name="acceptedScopes">Scopes allowed by the API</param>
		public static bool Check(string? apiName, string? accessToken, IList<string>? acceptedScopes)
		{
			// As in the other overload, a null or empty API name grants access before the token is
			// examined.
			if (apiName == null) return true;
			if (apiName.Length == 0) return true;
			if (accessToken == null) return false;
			if (accessToken.Length < 5) return false;
			if (acceptedScopes == null) return false;
			if (acceptedScopes.Count < 1) return false;


			var Jwt = new JwtSecurityToken();

			return Scope.TokenHasScope(apiName, Jwt);
		}









		/// <summary>
		/// This helper method is given an API name and an access token; then checks whether the access token contains a claim that matches the API name and the scope "full_access", granting access.
		/// </summary>
		/// <param name="apiScopeName">API name. Used to combine the strings 'apiScopeName' + ":" + 'full_access' to find the API name in an access token fragment claim</param>
		/// <param name="token">Claims from JSON Web Keyset</param>
		public static bool TokenHasScope(string apiScopeName, JwtSecurityToken token)
		{

			if (token == null) return false;
			if (apiScopeName == null) return false;


			var tokenHasScope = false;
			var v1 = false; 
			var v2 = false;


			var tokensNotNull = token.Payload.Select(c => string.IsNullOrEmpty(c.Value.ToString()) == false);
			if (tokensNotNull == null) return tokenHasScope;

			if (token is not null)
			{

				// The scope payload value may be a single string or a list; any other type counts
				// as having no scopes.
				var token_scopes = token.Payload.TryGetValue("scope", out var scopeValue) ? (scopeValue as List<Object?> ?? (scopeValue is string ? new List<Object?> { scopeValue } : null)) : null;
				if(token_scopes != null)
					foreach (var o in token_scopes)
					{
						var s = o as string;
						if(s is not null)
						{
							// "full_access" anywhere in the space-separated scopes grants access
							// whatever the API name.
							v2 = s.Split(' ').Any(t => t == FullAccess);
							if (v2) break;    // don't need to check more.
						}
					}



				tokenHasScope = v2;
				

				// Otherwise each payload entry is rendered as "key:value" and compared exactly
				// with apiScopeName, e.g. a "sub" claim of "42" becomes "sub:42".
				if (tokenHasScope == false && token.Payload.Select(c => string.Concat(c.Key.ToString(), ":", string.IsNullOrEmpty(c.Value.ToString()) == false ? c.Value.ToString() : "")).Where(c => (c == apiScopeName)).Any())
				{
					v1 = true;
				}

				tokenHasScope = v1 || v2; // NOT tokenHasScope = tokenHasScope || v2;
				return tokenHasScope;

			}

			return tokenHasScope;

		}




        public const string FullAccess = "full_access";

    }
}
