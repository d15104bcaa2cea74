using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity
{
    /// <summary>
    /// The Redirect class listens for authentication responses from an authentication-and-identity service.
    /// It is used internally by the DorvoZa.IDclient and in return should delegate client's authentication 
    /// events to the client.
    /// It can be consumed for deeper implementation, like any conforming OpenID Connect service.
    /// </summary>
    /// <example>
    /// <code>
    /// var redirectUri = "http://localhost:7890/login";
	/// var redirectListener2 = new Redirect(redirectUri);
    /// redirectListener2.EncounteredAuthorizationCode += (sender, arg) => { Console.WriteLine("Authorization Code: " + arg.AuthorizationCode); };
    /// redirectListener2.RequestCaptured             += (sender, arg) => { Console.WriteLine("URL: " + arg.URL); };
    /// var task = redirectListener2.ListenerReceiveTask;
    /// task.Start(); task.Wait();
    /// // if the app touches redirectUri with an authentication authorization code, 
    /// // redirectListener2.EncounteredAuthorizationCode is raised;   
    /// // if the app touches redirectUri without an authorization code, 
    /// // redirectListener2.RequestCaptured is raised.
    /// Console.WriteLine("Task " + task.Id + " Status: " + task.Status);
    /// </code>
    /// </example>
    public partial class Redirect
    {

        public Redirect(string? redirectUrl = null)
        {
            if(redirectUrl is not null) this.RedirectUrl = redirectUrl;

            this.ListenerReceiveTask = new Task(this.WebServerCoroutine);
        }

        #region Properties
        public event EventHandler<RedirectListenerEventArgs>? EncounteredAuthorizationCode;

        public event EventHandler<RedirectListenerEventArgs>? RequestCaptured;

        public Task ListenerReceiveTask { get; private set; }

        #endregion


        #region Web Server Listener
        private void WebServerCoroutine()
        {

            var builder = WebApplication
                .CreateBuilder();

            builder.Services.AddLogging();
            builder.Services.AddLogging(x => x.AddConsole());
            builder.Services.AddAuthorization();
            builder.WebHost.UseKestrel()
                .UseUrls(this.RedirectUrl);

            var app = builder.Build();


            if(app.Environment.IsDevelopment())
            {
                app.UseHttpsRedirection();

                app.UseDeveloperExceptionPage(); // and logs a line at startup in Output: WARNING: A forwarded header was detected..."
                app.Logger.BeginScope("Development Environment");
            }
            else
            {
                app.UseExceptionHandler("/Error");
                app.Logger.BeginScope("Production Environment");
                app.Logger.LogDebug(1, "DorvoZa.Identity Redirect.cs WebServerCoroutine:Production Environment");

#if (!DEBUG)
                app.UseHsts();
#endif
            }
            app.UseStaticFiles();
            app.UseAuthorization();


            app.Run(async (context) =>
            {
                var authCode = context.Request.Query.FirstOrDefault(t => t.Key == "fragment");
                var fragment = authCode.Value;

                if(fragment != default(Microsoft.Extensions.Primitives.StringValues))
                {
                    this.EncounteredAuthorizationCode?.Invoke(context, new RedirectListenerEventArgs((string)fragment));
                    app.Logger.LogDebug(2, "DorvoZa.Identity Redirect.cs WebServerCoroutine Scheme=\"{0}\", Host=\"{1}\", Path=\"{2}\"",
                        context.Request.IsHttps ? "https" : "http", context.Request.Host.Value, context.Request.Path.Value);

                    context.Response.ContentType = "text/html";

                    context.Response.Redirect("/success");
                }
                else this.RequestCaptured?.Invoke(context, new RedirectListenerEventArgs(context.Request.Host.Host, 
                    context.Request.Path.ToString() +
                    context.Request.QueryString.ToString(),
                    context.Request.Host.Port == null ? 440 : (int)context.Request.Host.Port,
                    context.Request.IsHttps));


            });

            LogLevel log = LogLevel.Debug;
			app.Logger.LogDebug(3, "DorvoZa.Identity Redirect.cs WebServerCoroutine {0} {1} {2} {3}", log.ToString(), new EventId(3, "DorvoZa.Identity Redirect.cs WebServerCoroutine"), log == LogLevel.Warning ? null : "runWeb", null);

            app.Run();
        }
        #endregion
    }
}
