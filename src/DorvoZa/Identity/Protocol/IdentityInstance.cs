/*
 * Tells child processes found for this instance about login, logout and exit via IpcBroadcaster,
 * and clears stored tokens. Each broadcast first looks up children by InstanceId and sends nothing
 * when none are found.
 */
using DorvoZa.Identity.Data.Db;
using DorvoZa.Identity.Os;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Protocol;

public sealed class IdentityInstance
{
    /// <summary>
    /// Generated anew for each IdentityInstance object; it is the key for child discovery and is
    /// passed with every broadcast.
    /// </summary>
    public Guid InstanceId { get; } = Guid.NewGuid();
    public string BaseUrl => IpcEndpoints.GetBaseUrl();

    /// <summary>
    /// The signed token and exp are forwarded unchanged, and NullLogger discards the broadcaster's
    /// logging.
    /// </summary>
    public void BroadcastLoggedIn(string signedIdToken, long exp)
    {
        var children = ChildComms.DiscoverChildren(InstanceId);
        if (children.Count == 0) return;
        var http = new HttpClient();
        IpcBroadcaster.LoggedIn(http, children, InstanceId, signedIdToken, exp, NullLogger.Instance);
    }

    public void BroadcastLoggedOut()
    {
        var children = ChildComms.DiscoverChildren(InstanceId);
        if (children.Count == 0) return;
        var http = new HttpClient();
        IpcBroadcaster.LoggedOut(http, children, InstanceId, NullLogger.Instance);
    }

    public void BroadcastExiting()
    {
        var children = ChildComms.DiscoverChildren(InstanceId);
        if (children.Count == 0) return;
        var http = new HttpClient();
        IpcBroadcaster.Exit(http, children, InstanceId, NullLogger.Instance);
    }

    public async Task FlushTokens()
    {
        // Loads the whole stored state, so only the token fields and expiry change when it is
        // saved back.
        var s = await Store.Instance.LoadAsync();
        s.IdToken = null;
        s.AccessToken = null;
        s.AccessExpUnix = 0;
        s.RefreshToken = null;

        await Store.Instance.SaveAsync(s);
    }
}
