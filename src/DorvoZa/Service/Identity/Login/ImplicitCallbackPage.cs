/*
 * Handles the OIDC login redirect at /callback for any HTTP verb: the URL fragment and the
 * authorize state saved in the session go to the OIDC client, and the outcome reaches the event
 * sink as either a successful login carrying the access token or an error.
 */
using System;
using DorvoZa.Identity;
using Duende.IdentityModel.OidcClient;
using EmbedIO;
using EmbedIO.Utilities;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Service.Identity.Login
{
    public class ImplicitCallbackPage : ActionModule
    {
        private readonly IEventSink _sink;
        private readonly OidcClient _client;

        public ImplicitCallbackPage(IEventSink sink, OidcClient client) : base("/callback", HttpVerbs.Any, async (ctx) =>
        {
            _ = ctx ?? throw new ArgumentNullException(nameof(ctx));

            try
            {
                // The authorize state must already be in the session under SessionProperties.State
                // when the redirect arrives.
                var result = await client.ProcessResponseAsync(ctx.Request.Url.Fragment, ctx.GetSessionProperty<AuthorizeState>(SessionProperties.State));
                if (result.IsError)
                {
                    sink.Error(result.Error, result.ErrorDescription);
                }
                else
                {
                    await sink.LoginSuccessful(result.AccessToken, null);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are both reported to the sink and logged.
                sink.Error(ex, "Login failed");
                Logger.Error(ex, "Login failed");
            }
        })
        {
            _sink = sink ?? throw new ArgumentNullException(nameof(sink));
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }
    }
}
