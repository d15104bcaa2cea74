/*
 * Maps a local control channel at /callback, where the t field of a JSON message picks one action:
 * describe this instance, report cached token state, broadcast logout or exit, clear stored
 * tokens, return signing keys, or change key files and then end the process. The POST handler
 * checks the Origin header, sets CORS headers, reads the whole body and dispatches. Services come
 * from the request scope, and IdentityInstance, TokenStore, TokenVerifier and RefreshKeyProvider
 * are singletons registered in Program. Program's loopback branch answers 403 to non-local remote
 * addresses on /callback before either handler runs. Actions that end the process reply first and
 * start ShutdownGracefulAsync without awaiting it.
 */
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.Auth;
using DorvoZa.Identity.Data.Db;
using DorvoZa.Identity.Os;
using DorvoZa.Identity.Security;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Protocol;

public static class CallbackServer
{
    public static void Map(WebApplication app)
    {
        app.MapPost("/callback", async ctx =>
        {
            // The long argument sets a buffering limit of 1024 × 1024 × 1024 = 1,073,741,824 bytes
            // (1 GiB); buffering lets the body be read again after this handler reads it to the
            // end.
            ctx.Request.EnableBuffering(1024L * 1024 * 1024);

            var origin = ctx.Request.Headers.Origin.ToString();
            if (origin.Length > 0 && !(Uri.TryCreate(origin, UriKind.Absolute, out var originUri) && originUri.IsLoopback))
            {
                ctx.Response.StatusCode = 403;
                return;
            }

            // The request's Origin is echoed instead of "*", because browsers refuse a wildcard
            // origin when Access-Control-Allow-Credentials is true.
            ctx.Response.Headers.AccessControlAllowOrigin = ctx.Request.Headers.Origin;
            ctx.Response.Headers.AccessControlAllowMethods = "POST, OPTIONS";
            ctx.Response.Headers.AccessControlAllowCredentials = "true";
            ctx.Response.Headers.AccessControlAllowHeaders = "Content-Type, X-Requested-With";
            ctx.Response.Headers.AccessControlMaxAge = "1800";

            var body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();

            IpcMessage? msg;
            try
            {
                // Default options are used, so JSON keys match IpcMessage members
                // case-sensitively; malformed or empty input throws and gets 400 "bad json", while
                // a literal null body yields a null msg and a null type below.
                msg = JsonSerializer.Deserialize<IpcMessage>(body);
            }
            catch
            {
                ctx.Response.StatusCode = 400; await ctx.Response.WriteAsync("bad json"); return;
            }

            var id = ctx.RequestServices.GetRequiredService<IdentityInstance>();
            var store = ctx.RequestServices.GetRequiredService<TokenStore>();
            var verifier = ctx.RequestServices.GetRequiredService<TokenVerifier>();

            // Cases are tried top to bottom, each comparing msg.t with one IpcKind's ToMessageType
            // value; the first equal one runs, and no match reaches the 404 default.
            switch (msg?.t)
            {
                case var t when t == IpcKind.WhoAmI.ToMessageType():
                    {
                        // isPrimary reads the orchestrator's HasLock, busyLock asks LockProbe
                        // about this instance id, requestId and byChild echo the message's id and
                        // p, and startedUtc is the time of this reply.
                        await ctx.Response.WriteAsJsonAsync(new
                        {
                            instanceId = id.InstanceId,
                            processId = Environment.ProcessId,
                            machineName = Environment.MachineName,
                            os = System.Runtime.InteropServices.RuntimeInformation.OSDescription,
                            startedUtc = DateTimeOffset.UtcNow,
                            isPrimary = ctx.RequestServices.GetRequiredService<SingleInstanceOrchestrator>().HasLock,
                            busyLock = LockProbe.IsOwned(id.InstanceId),
                            requestId = msg!.id,
                            byChild = msg.p,
                        });
                        break;
                    }
                case var t when t == IpcKind.Hello.ToMessageType():
                    {
                        // Without an ID token the reply is 204 with no body; otherwise it is 200
                        // with have (always true by then), AccessExpUnix as exp and the instance
                        // id as sub.
                        var tok = await store.LoadAsync();
                        ctx.Response.StatusCode = tok.IdToken is null ? 204 : 200;
                        if (tok.IdToken is null) break;
                        await ctx.Response.WriteAsJsonAsync(new
                        {
                            have = tok.IdToken is not null,
                            exp = tok.AccessExpUnix,
                            sub = id.InstanceId,
                            requestId = msg!.id
                        });
                        break;
                    }
                case var t when t == IpcKind.Logout.ToMessageType():
                    {
                        // This is the same singleton as id above; the broadcast runs before the
                        // 202 reply, and the token store is not touched.
                        var id2 = ctx.RequestServices.GetRequiredService<IdentityInstance>();
                        id2.BroadcastLoggedOut();
                        ctx.Response.StatusCode = 202;
                        await ctx.Response.WriteAsync("broadcasted", cancellationToken: ctx.RequestAborted);
                        break;
                    }
                case var t when t == IpcKind.Close.ToMessageType():
                    {
                        var id2 = ctx.RequestServices.GetRequiredService<IdentityInstance>();
                        id2.BroadcastExiting();

                        ctx.Response.StatusCode = 202;
                        await ctx.Response.WriteAsync("broadcasted", cancellationToken: ctx.RequestAborted);
                        _ = ShutdownGracefulAsync(delayMs: 300);
                        break;
                    }
                case var t when t == IpcKind.FlushTokens.ToMessageType():
                    {
                        var tokenStore = ctx.RequestServices.GetRequiredService<TokenStore>();
                        // The with-expression copy clears the ID, access and refresh tokens and
                        // zeroes the expiry while keeping every other field; the process keeps
                        // running after the save.
                        var tok = (await tokenStore.LoadAsync()) with
                        {
                            IdToken = null,
                            AccessToken = null,
                            AccessExpUnix = 0,
                            RefreshToken = null
                        };
                        await tokenStore.SaveAsync(tok);
                        ctx.Response.StatusCode = 200;
                        await ctx.Response.WriteAsync("flushed", cancellationToken: ctx.RequestAborted);
                        break;
                    }
                case var t when t == IpcKind.GetSigningPublicKeys.ToMessageType():
                    {
                        // Same key set as GET /jwks.json, wrapped with ok, but written with the
                        // response's default JSON options rather than JwksServer's camelCase,
                        // null-omitting ones.
                        await ctx.Response.WriteAsJsonAsync(new
                        {
                            ok = true,
                            jwks = (await verifier.GetJwksAsync())
                        });
                        break;
                    }
                case var t when t == IpcKind.RestartWithRegeneratedKeys.ToMessageType():
                    {
                        try
                        {
                            var keyProvider = ctx.RequestServices.GetRequiredService<RefreshKeyProvider>();
                            // Deletion errors are swallowed one by one (a missing file is no error
                            // for File.Delete); the process then exits about 300 ms after the 200
                            // reply, and the outer catch turns other failures into 500 with the
                            // message.
                            try { File.Delete(keyProvider.HmacPath); } catch { }
                            try { File.Delete(keyProvider.Ed25519Path); } catch { }
                            ctx.Response.StatusCode = 200;
                            await ctx.Response.WriteAsJsonAsync(new { ok = true });
                            _ = ShutdownGracefulAsync(delayMs: 300);
                        }
                        catch (Exception ex)
                        {
                            ctx.Response.StatusCode = 500;
                            await ctx.Response.WriteAsJsonAsync(new { ok = false, error = ex.Message });
                        }
                        break;
                    }
                case var t when t == IpcKind.RevokeAllTokens.ToMessageType():
                    {
                        try
                        {
                            var refreshKeys = ctx.RequestServices.GetRequiredService<RefreshKeyProvider>();
                            // Raises jti_epoch in the HMAC key file by one before replying, then
                            // exits: {"a":1,"jti_epoch":4} becomes {"a":1,"jti_epoch":5}, and a
                            // missing or non-integer epoch counts as 0, becoming 1. With no file
                            // nothing is written, but the 200 reply and exit still happen.
                            var path = refreshKeys.HmacPath;
                            if (File.Exists(path))
                            {
                                var json = await File.ReadAllTextAsync(path);
                                var doc = System.Text.Json.JsonDocument.Parse(json);
                                long currentEpoch = 0;
                                if (doc.RootElement.TryGetProperty("jti_epoch", out var epochElem) && epochElem.TryGetInt64(out var ep))
                                    currentEpoch = ep;
                                var newEpoch = currentEpoch + 1;

                                var obj = new System.Text.Json.Nodes.JsonObject();
                                // Other top-level properties are copied via their raw JSON text,
                                // and jti_epoch is appended last, moving it to the end; a root
                                // that is not an object makes EnumerateObject throw, giving the
                                // 500 reply.
                                foreach (var prop in doc.RootElement.EnumerateObject())
                                {
                                    if (prop.NameEquals("jti_epoch"))
                                        continue;
                                    obj[prop.Name] = System.Text.Json.Nodes.JsonNode.Parse(prop.Value.GetRawText());
                                }
                                obj["jti_epoch"] = newEpoch;

                                await File.WriteAllTextAsync(path, obj.ToJsonString());
                            }

                            ctx.Response.StatusCode = 200;
                            await ctx.Response.WriteAsJsonAsync(new { ok = true });

                            _ = ShutdownGracefulAsync(delayMs: 300);
                        }
                        catch (Exception ex)
                        {
                            ctx.Response.StatusCode = 500;
                            await ctx.Response.WriteAsJsonAsync(new { ok = false, error = ex.Message });
                        }
                        break;
                    }
                default:
                    {
                        ctx.Response.StatusCode = 404;
                        await ctx.Response.WriteAsync("unknown type");
                        break;
                    }
            }
        });

        // Preflight answer: allows POST and OPTIONS, echoes Origin and the requested headers, lets
        // the browser cache it for 86400 seconds (24 hours) and returns 204.
        app.MapMethods("/callback", new[] { "OPTIONS" }, ctx =>
        {
            ctx.Response.Headers.AccessControlAllowOrigin = ctx.Request.Headers.Origin;
            ctx.Response.Headers.AccessControlAllowMethods = "POST, OPTIONS";
            ctx.Response.Headers.AccessControlAllowHeaders = ctx.Request.Headers.AccessControlRequestHeaders;
            ctx.Response.Headers.AccessControlMaxAge = "86400";
            ctx.Response.StatusCode = 204;
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Environment.Exit ends the whole process with code 0 after the wait and does not return, so
    /// Program's RunAsync never completes normally; a delay below -1 makes Task.Delay throw, the
    /// catch swallows it and exit happens at once, while -1 waits forever.
    /// </summary>
    public static async Task ShutdownGracefulAsync(int delayMs)
    {
        try
        {
            // Give responses a brief window to flush
            await Task.Delay(delayMs);
        }
        catch { }
        Environment.Exit(0);
    }
}
