using System.Net;
using System.Text;

namespace DorvoZa.Identity.Services;

public class OidcLoopbackHandler : IDisposable
{
    private readonly HttpListener _listener;
    private readonly string _url;
    private readonly TaskCompletionSource<IDictionary<string, string>> _tcs;

    public string Url => _url;

    public OidcLoopbackHandler()
    {
        // Random unused port on loopback
        var port = GetFreeTcpPort();
        // HttpListener prefixes must end in '/'.
        _url = $"http://127.0.0.1:{port}/";
        
        _listener = new HttpListener();
        _listener.Prefixes.Add(_url);
        _tcs = new TaskCompletionSource<IDictionary<string, string>>();
    }

    public async Task<IDictionary<string, string>> WaitForCallbackAsync(CancellationToken cancel = default)
    {
        _listener.Start();
        // Stopping the listener on cancellation ends the pending GetContextAsync instead of
        // leaving it waiting.
        using var registration = cancel.Register(() => _listener.Stop());

        // Wait for the incoming HTTP request containing the OIDC payload
        var ctx = await _listener.GetContextAsync();
        var req = ctx.Request;
        
        var query = System.Web.HttpUtility.ParseQueryString(req.Url?.Query ?? string.Empty);
        var resultDict = new Dictionary<string, string>();
        // A bare entry such as 'flag' in '?code=abc&flag' has a null key and is dropped; a
        // repeated key such as 'a=1&a=2' arrives joined as '1,2'.
        foreach (string key in query)
        {
            if (key != null && query[key] != null)
                resultDict[key] = query[key]!;
        }

        // Write a clean HTML response to the browser
        var resp = ctx.Response;
        var responseString = @"
            <html>
                <body style='font-family: sans-serif; background: #121212; color: white; text-align: center; padding-top: 10vh;'>
                    <h2>Authentication Successful</h2>
                    <p>You can close this tab and return to DorvoZa.</p>
                    <script>window.setTimeout(function() { window.close(); }, 2000);</script>
                </body>
            </html>";
            
        var buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
        resp.ContentLength64 = buffer.Length;
        await resp.OutputStream.WriteAsync(buffer, 0, buffer.Length);
        resp.OutputStream.Close();
        
        // Only the first request is handled.
        _listener.Stop();
        
        _tcs.TrySetResult(resultDict);
        return resultDict;
    }

    private static int GetFreeTcpPort()
    {
        // Port 0 lets the OS pick a free loopback port, and stopping this listener lets
        // HttpListener bind that port.
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        var port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public void Dispose()
    {
        if (_listener.IsListening)
            _listener.Stop();
        _listener.Close();
    }
}
