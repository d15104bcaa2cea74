using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;

namespace DorvoZa.Identity
{
    public class ServerSocket
    {
        public bool FATAL_ERROR { get; private set; } = false;
        public async Task<string?> Socket(string jwt, bool emailCheck = true)
        {
            Task handler = this.SocketHandler(jwt);

            try
            {
                await Task.WhenAny(handler, Task.Delay((int)Globals.AutomationTimeSocket));
                if (Globals.SocketTokenJwt == null)
                    return null;

            }
            catch(Exception ex)
            {
                foreach(Exception exx in ex.GetAllInnerExceptions())
                {
                    if(exx.Message == "Address already in use")
                    {
                        Logger.Warning($"Socket - Address already in use, skipping!");
                        break;
                    }
                    Logger.Error($"Socket error: {exx.GetType().Name}: {exx.Message}");
                }
            }
            if (Globals.SocketTokenJwt is not null)
            {
                var deconded = new JwtSecurityToken(Globals.SocketTokenJwt);

                if (emailCheck)
                {
                    var email = deconded.Claims.First(a => a.Type == JwtRegisteredClaimNames.Email);
                    var gUserEmail = Globals.UserEmail?.ToUpper();
                    if (gUserEmail != null && email.Value != null && string.Equals(email.Value, Globals.UserEmail, StringComparison.OrdinalIgnoreCase))
                        return deconded.RawData + "." + deconded.Id;
                    Logger.Error($"Socket - User 'E-mail' doesn't match JWT 'E-mail': Global: {Globals.UserEmail}, JWT: {email.Value}!");
                }
                else
                    return deconded.RawData + "." + deconded.Id;
            }
            else
            {
                Logger.Warning($"Socket - JWT Token Null, automation cancelled after {Math.Floor(((double)Globals.AutomationTimeSocket / 1000))} seconds!");
                return null;
            }
            return null;
        }

        public async Task SocketHandler(string jwt)
        {


            var builder = WebApplication.CreateBuilder();
            WebApplication app = builder.Build();
            int port = Globals.LocalhostHttpPort + Globals.currentClientIndex;

            string localhost = $"http://localhost:{port}";

            app.MapPost("/", async (HttpContext context) =>
            {

                if (context.Request.Headers.ContainsKey("Custom-Access-Token"))
                {
                    Globals.SocketTokenJwt = context.Request.Headers["Custom-Access-Token"].ToString();
                }
                else if (context.Request.Headers.ContainsKey("X-Custom-Access-Status"))
                {
                    Globals.AutomationStatus = context.Request.Headers["X-Custom-Access-Status"].ToString();
                    Globals.SocketTokenJwt = null;
                }
                context.Request.Headers.Remove("Custom-Access-Token");
                context.Request.Headers.Remove("X-Custom-Access-Status");
                if(Globals.SocketTokenJwt != null || Globals.AutomationStatus != null)
                    context.Response.ContentType = "text/plain";

                app.Lifetime.StopApplication();
            });
            await app.RunAsync(localhost);
        }
    }
}
