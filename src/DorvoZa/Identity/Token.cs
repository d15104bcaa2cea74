using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity
{
    public class Token
    {
        protected internal string accessToken { get; private set; } = default!;
        protected internal int expiresIn => this.expiresAt > DateTime.UtcNow ? (int)(this.expiresAt - DateTime.UtcNow).TotalSeconds : 0;
        private DateTime expiresAt = DateTime.MinValue;
        private const string TOKEN_CACHE = "token_cache.json";
        public void SaveTokenCache(string accessToken, int expiresIn)
        {
            this.accessToken = accessToken;
            this.expiresAt = DateTime.UtcNow.AddSeconds(expiresIn - 60);
            try
            {
                var json = System.Text.Json.JsonSerializer.Serialize(new
                {
                    access_token = accessToken,
                    expires_in = expiresIn,
                    expires_at = new DateTimeOffset(this.expiresAt).ToUnixTimeSeconds(),
                });
                var path = Path.Combine(Globals.gRoaming, SYSAFEN.SYSAFEN.IDENTITY, TOKEN_CACHE);
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                File.WriteAllText(path, json);
            }
            catch (Exception ex)
            {
                Logger.Error($"Could not save token cache: {ex}");
            }
        }

        public void LoadTokenCache()
        {
            try
            {
                var path = Path.Combine(Globals.gRoaming, SYSAFEN.SYSAFEN.IDENTITY, TOKEN_CACHE);
                if (!File.Exists(path))
                    return;

                var json = File.ReadAllText(path);
                var data = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.JsonElement>(json);

                if (data.TryGetProperty("access_token", out var atElem))
                    this.accessToken = atElem.GetString() ?? "";

                if (data.TryGetProperty("expires_at", out var eaElem))
                    this.expiresAt = DateTimeOffset.FromUnixTimeSeconds(eaElem.GetInt64()).UtcDateTime;
            }
            catch (Exception ex)
            {
                Logger.Error($"Could not load token cache: {ex}");
            }
        }

        /// <summary>
        /// Reads the email claim from the cached access token JWT.
        /// </summary>
        public string GetAccessTokenEmail()
        {
            if (string.IsNullOrEmpty(this.accessToken))
                return "";
            foreach(Claim each in new JwtSecurityToken(accessToken).Claims)
            {
                if(each.Type == JwtRegisteredClaimNames.Email || each.Type == ClaimTypes.Email)
                    return each.Value;
            }
            return "";
        }

        /// <summary>
        /// Reads the name claim from the cached access token JWT.
        /// </summary>
        public string GetAccessTokenName()
        {
            if (string.IsNullOrEmpty(this.accessToken))
                return "";
            return new JwtSecurityToken(accessToken).Claims.FirstOrDefault(c => c.Type == JwtRegisteredClaimNames.Name)?.Value ?? "";
        }
    }
}
