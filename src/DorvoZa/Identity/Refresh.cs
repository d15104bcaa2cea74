using Duende.IdentityModel.Client;

namespace DorvoZa.Identity
{
    public class Refresh
    {
        /// <summary>
        /// Exchanges the refresh token for a new access token.
        /// </summary>
        public static async Task<(string, int)> GetRefreshToken()
        {
            HttpClient httpClient = new HttpClient();
            // Exchange the refresh token for tokens
            var refreshRequest = new RefreshTokenRequest
            {
                Address = $"{Globals.Local_authority}/protocol/openid-connect/token",
                ClientId = Globals.Local_client_id,
                RefreshToken = Globals.Refresh_Token,
            };

            var tokenResponse = await httpClient.RequestRefreshTokenAsync(refreshRequest);

            if (tokenResponse == null || tokenResponse.IsError)
            {
                Logger.Error("Refresh Token error: " + (tokenResponse == null || tokenResponse.Error == null ? "Undefined error" : tokenResponse.Error));
                throw new Exception("Erro inesperado, tente novamanete mais tarde!");
            }
            Globals.Access_Token = tokenResponse.AccessToken;
            Globals.Refresh_Token = tokenResponse.RefreshToken;
            return (Globals.Access_Token!, 300);
        }
    }
}
