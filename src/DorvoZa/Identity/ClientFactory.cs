/*
 * Builds HttpClients that are pre-authenticated through a StarWrap service on the local machine.
 * Each public factory funnels into Create, which validates the base URL and calls DriftInvoke.
 * DriftInvoke turns an argument array into a DriftRequest through ComposeDriftRequest, pings
 * StarWrap, posts the request and checks the JSON reply before packing it into a StarWrapResponse.
 * Create then copies the returned session and API key into the client's default headers. Clone and
 * the key-swapping Create derive further clients from a primed one. Every network call blocks
 * synchronously, and the class keeps no shared state.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace DorvoZa.Identity;

public static class ClientFactory
{
    /// <summary>
    /// Builds a map of HttpClients for a persistent client daemon, one per user.
    /// Each client is primed by a StarWrap login for its user, so the daemon can
    /// hold sessions for different users at the same time.
    /// </summary>
    public static IDictionary<string, HttpClient> CreateUserClientPoolMap(
        IEnumerable<string> users,
        string starWrapBaseUrl,
        string apiKeyHeaderName)
    {
        // Null users throws before any login. An empty sequence returns an empty map without
        // contacting StarWrap.
        if (users is null) throw new ArgumentNullException(nameof(users));

        Dictionary<string, HttpClient> sessionsMap = [];

        foreach (string user in users)
        {
            sessionsMap[user] = Create(primeArguments: ["--login", user], starWrapBaseUrl, apiKeyHeaderName,
                starWrapPort: Uri.TryCreate(starWrapBaseUrl, UriKind.Absolute, out Uri? baseUri) ? baseUri.Port : 5050);
        }
        return sessionsMap;
    }

    /// <summary>
    /// Convenience wrapper for directly using the command line parameters of DorvoZa.
    /// Pass args:["--User", "alice"]
    /// </summary>
    public static HttpClient CreateApiClient(string[] args)
    {
        if (args is null)
            throw new ArgumentNullException(nameof(args));

        // The match ignores case, so "--user" also works, and only the first occurrence counts.
        // For example, ["--user", "alice"] gives index 0 and logs in alice.
        int index = Array.FindIndex(args, a => string.Equals(a, "--User", StringComparison.OrdinalIgnoreCase));

        if (index == -1)
            throw new InvalidOperationException("Command line parameter --User not found.");

        // A trailing --User with nothing after it would make args[index + 1] throw
        // IndexOutOfRangeException, so it is rejected here with a clearer message.
        if (index == args.Length - 1)
            throw new InvalidOperationException("Command line parameter --User has no paired username");

        return Create(
            primeArguments: ["--login", args[index + 1]],
            starWrapBaseUrl: "http://127.0.0.1:5050",
            apiKeyHeaderName: "X-Api-Key");
    }

    /// <summary>
    /// Prime the prepared DorvoZa HttpClient.
    /// </summary>
    public static HttpClient Create(
        string[] primeArguments,
        string starWrapBaseUrl,
        string apiKeyHeaderName = "X-Api-Key",
        int starWrapPort = 5050)
    {
        // Validation runs before the client is built or StarWrap is contacted, so a bad URL fails
        // without any network traffic.
        EnsureValidBaseUrl(starWrapBaseUrl);

        var handler = new HttpClientHandler()
        {
            UseCookies = true,
        };

        // The trailing slash is normalised to exactly one. Without it, relative request paths
        // would replace the last segment of the base path.
        var client = new HttpClient(handler)
        {
            BaseAddress = new Uri(starWrapBaseUrl.TrimEnd('/') + "/"),
            Timeout = TimeSpan.FromSeconds(30),
        };

        // An exception from DriftInvoke propagates unchanged and leaves the client unreturned.
        // Argument errors arrive as ArgumentException, and everything else as
        // InvalidOperationException.
        StarWrapResponse wrapResponse = DriftInvoke(primeArguments, starWrapPort);
        // A nonzero Torque code still arrives in an HTTP success reply, so it is checked
        // separately. The message appends stderr after a '|' only when stderr is present.
        if (wrapResponse.Torque != 0)
            throw new InvalidOperationException(
                $"DorvoZa tokenless login failed (exit {wrapResponse.Torque}): " +
                wrapResponse.Stdout + (wrapResponse.Stderr is null ? string.Empty : '|' + wrapResponse.Stderr));

        // The session string is sent as a raw Cookie default header on every request. It is not
        // placed in the handler's cookie container.
        client.DefaultRequestHeaders.Add("Cookie", wrapResponse.ServerSession);
        client.DefaultRequestHeaders.Add(apiKeyHeaderName, wrapResponse.ApiKey);

        return client;
    }

    /// <summary>
    /// Returns a daemon-local client clone for a specific raw API key.
    /// </summary>
    public static HttpClient Create(
        HttpClient prime,
        uint apiKey,
        string apiKeyHeaderName = "X-Api-Key")
    {
        // The clone gets its own handler, so the two clients share headers only as they stood at
        // the moment of copying.
        HttpClient client = Clone(prime);
        // Add would otherwise attach a second value under the same header name. Removing first
        // leaves exactly one key: a uint 42 is sent as "42".
        client.DefaultRequestHeaders.Remove(apiKeyHeaderName);
        client.DefaultRequestHeaders.Add(apiKeyHeaderName, apiKey.ToString());
        return client;
    }

    /// <summary>
    /// Returns a new HttpClient with the base address, timeout and default headers of the original.
    /// </summary>
    public static HttpClient Clone(HttpClient original)
    {
        ArgumentNullException.ThrowIfNull(original);

        // Each clone has its own handler and therefore its own cookie container. Cookies that the
        // original's handler collected are not carried over; only its default headers are.
        var clientHandler = new HttpClientHandler()
        {
            UseCookies = true
        };

        var next = new HttpClient(clientHandler)
        {
            BaseAddress = original.BaseAddress,
            Timeout = original.Timeout,
        };

        // TryAddWithoutValidation copies values verbatim, including the Cookie and API key headers
        // set by Create. A value that strict validation would reject is still copied.
        foreach (var header in original.DefaultRequestHeaders)
            next.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);

        return next;
    }

    // -------------------------------
    // Constrained internal logic: avoid faulty argument ordering in StarWrap
    // -------------------------------
    private enum DriftCommand
    {
        /// <summary>
        /// ComposeDriftRequest never produces None, so a None request would reach the default
        /// branch of DriftInvoke's switch.
        /// </summary>
        None,
        Login,
        Info,
        Backup,
        Sync,
        BackupStatus,
        ServerList,
        ServerSetStatus,
        ServerMkDir,
        ServerMkBack,
    }

    /// <summary>
    /// What Value1 and Value2 hold depends on Command: the user for Login, source and device for
    /// Backup, type and device for Sync, and the two operands for ServerSetStatus and ServerMkDir.
    /// Flags is set only for ServerMkBack.
    /// </summary>
    private readonly record struct DriftRequest(
        DriftCommand Command,
        string? Value1,
        string? Value2,
        IReadOnlyList<string>? Flags);

    private static DriftRequest ComposeDriftRequest(string[] args)
    {
        // Null, empty or more than four elements are rejected up front. Each branch below can then
        // index up to args[3] only after checking its own length.
        if (args is not { Length: 1 or 2 or 3 or 4 })
            throw new ArgumentException("Invalid arguments evaluated.");

        // Most common path.
        if (args[0] is "--login" && args.Length is 2)
            return new DriftRequest(DriftCommand.Login, args[1], null, null);

        // Backup path.
        if (args[0] is "--backup")
        {
            // Example: ["--backup", "C:\\data", "usb1"] gives Value1 "C:\\data" and Value2 "usb1".
            // A two-element call leaves the device null.
            if (args.Length is not (2 or 3))
                throw new ArgumentException("--backup requires <source> [device].");

            return new DriftRequest(
                DriftCommand.Backup,
                args[1],
                args.Length == 3 ? args[2] : null,
                null);
        }

        // Sync path.
        if (args[0] is "--sync")
        {
            // The second element must be exactly one of the two literal flags. It is passed on
            // unchanged, dashes included, as the sync type.
            if (args.Length is not (2 or 3) || args[1] is not ("--history" or "--backup"))
                throw new ArgumentException("--sync requires <--history|--backup> [device].");

            return new DriftRequest(
                DriftCommand.Sync,
                args[1],
                args.Length == 3 ? args[2] : null,
                null);
        }

        // Backup status path.
        if (args[0] is "--backup-status")
            return new DriftRequest(DriftCommand.BackupStatus, null, null, null);

        // Server path.
        if (args[0] is "--server")
        {
            // Without this check, args[1] in the switch would throw IndexOutOfRangeException.
            if (args.Length is 1)
                throw new ArgumentException("--server requires an operation.");

            // Each operation also demands an exact length, so "--list" with extra arguments falls
            // to the default arm. That arm reports everything after "--server".
            return args[1] switch
            {
                "--list" when args.Length == 2
                    => new DriftRequest(DriftCommand.ServerList, null, null, null),

                "--set-status" when args.Length == 4
                    => new DriftRequest(DriftCommand.ServerSetStatus, args[2], args[3], null),

                "--mkdir" when args.Length == 4
                    => new DriftRequest(DriftCommand.ServerMkDir, args[2], args[3], null),

                "--mkback" when args.Length == 4
                    => new DriftRequest(DriftCommand.ServerMkBack, null, null, new[] { args[2], args[3] }),

                _ => throw new ArgumentException($"Invalid --server operation: {string.Join(' ', args.Skip(1))}")
            };
        }

        // Info path.
        if (args[0] is "--info")
            return new(DriftCommand.Info, null, null, null);

        // This also covers "--login" with the wrong count: its check requires exactly two
        // elements, and no later branch accepts it. By contrast, "--backup-status" and "--info"
        // ignore any extra arguments.
        throw new ArgumentException($"Invalid dorvoza arguments: {string.Join(' ', args)}");
    }

    /// <summary>
    /// Invokes StarWrap. Any failure is raised as an InvalidOperationException.
    /// </summary>
    private static StarWrapResponse DriftInvoke(
        string[] args,
        int starWrapPort)
    {
        // Composition runs first, so malformed arguments throw ArgumentException before any
        // network call.
        DriftRequest request = ComposeDriftRequest(args);

        string baseUrl = $"http://127.0.0.1:{starWrapPort}";

        // Liveness check - avoid a slow timeout if StarWrap is not running.
        try
        {
            using HttpClient pingClient = new() { Timeout = TimeSpan.FromSeconds(5) };
            // Any HTTP reply, even an error status, counts as alive; only the exceptions below
            // signal absence. A five-second timeout surfaces as OperationCanceledException.
            HttpResponseMessage ping = pingClient
                .GetAsync(baseUrl)
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
        }
        catch (OperationCanceledException)
        {
            throw new InvalidOperationException($"StarWrap not running. Either try:\r\nTurn off Guardian: $Env::Guardian = 0;\r\n\r\nor launch from command line: {GetStarWrapService()}");
        }
        catch (HttpRequestException ex)
        {
            throw new InvalidOperationException($"StarWrap not running at {baseUrl}: {ex.Message}", ex);
        }

        var httpClient = new HttpClient();
        HttpResponseMessage httpResponse;

        try
        {
            // Each case must assign httpResponse or throw. The catch below wraps every failure,
            // including the default case's throw, so past this block httpResponse is always set.
            switch (request.Command)
            {
                case DriftCommand.Login:
                    {
                        // Form bodies are url-encoded key/value pairs, and a null value is sent as
                        // an empty field.
                        using var content = new FormUrlEncodedContent([
                            new KeyValuePair<string, string?>("user", request.Value1)
                        ]);

                        httpResponse = httpClient
                            .PostAsync(baseUrl + "/login", content)
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.Info:
                    {
                        httpResponse = httpClient
                            .GetAsync(baseUrl + "/info")
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.Backup:
                    {
                        // The device field is omitted entirely when no device was given, rather
                        // than sent empty.
                        using var content = request.Value2 is not null
                            ? new FormUrlEncodedContent([
                                new KeyValuePair<string, string?>("source", request.Value1),
                                new KeyValuePair<string, string?>("device", request.Value2),
                            ])
                            : new FormUrlEncodedContent([
                                new KeyValuePair<string, string?>("source", request.Value1),
                            ]);

                        httpResponse = httpClient
                            .PostAsync(baseUrl + "/backup", content)
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.Sync:
                    {
                        using var content = request.Value2 is not null
                            ? new FormUrlEncodedContent([
                                new KeyValuePair<string, string?>("type", request.Value1),
                                new KeyValuePair<string, string?>("device", request.Value2),
                            ])
                            : new FormUrlEncodedContent([
                                new KeyValuePair<string, string?>("type", request.Value1),
                            ]);

                        httpResponse = httpClient
                            .PostAsync(baseUrl + "/sync", content)
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.BackupStatus:
                    {
                        httpResponse = httpClient
                            .GetAsync(baseUrl + "/backup-status")
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.ServerList:
                    {
                        httpResponse = httpClient
                            .GetAsync(baseUrl + "/server-list")
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.ServerSetStatus:
                    {
                        using var content = new FormUrlEncodedContent([
                            new KeyValuePair<string, string?>("serverName", request.Value1),
                            new KeyValuePair<string, string?>("available", request.Value2),
                        ]);

                        httpResponse = httpClient
                            .PostAsync(baseUrl + "/server-set-status", content)
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.ServerMkDir:
                    {
                        using var content = new FormUrlEncodedContent([
                            new KeyValuePair<string, string?>("type", request.Value1),
                            new KeyValuePair<string, string?>("container", request.Value2),
                        ]);

                        httpResponse = httpClient
                            .PostAsync(baseUrl + "/server-mkdir", content)
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();

                        break;
                    }

                case DriftCommand.ServerMkBack:
                    {
                        // The flags become flag0 and flag1 in order. For ["a", "b"] that is
                        // flag0=a&flag1=b.
                        using var content = new FormUrlEncodedContent(
                            request.Flags!.Select((flag, index) => new KeyValuePair<string, string?>($"flag{index}", flag)));

                        httpResponse = httpClient
                            .PostAsync(baseUrl + "/server-mkback", content)
                            .ConfigureAwait(false)
                            .GetAwaiter()
                            .GetResult();
                        break;
                    }

                default:
                    throw new InvalidOperationException($"Unhandled command: {request.Command}");
            }
        }
        catch (Exception ex)
        {
            // Transport errors, timeouts and unhandled commands all surface as
            // InvalidOperationException, with the original kept as the inner exception.
            throw new InvalidOperationException($"Unable to contact dorvoza: {ex.Message}", ex);
        }

        // Either out of the switch -- or the above throw.
        if (httpResponse.IsSuccessStatusCode is false)
        {
            // For a non-success status the body is read only to put it into the exception message.
            // No JSON parsing is attempted.
            string fullResponse = httpResponse.Content.ReadAsStringAsync()
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();

            throw new InvalidOperationException(
                $"dorvoza returned HTTP {httpResponse.StatusCode}: {fullResponse ?? "(empty response)"}");
        }

        // Past the status check this is always a 2xx code. It is kept as StarWrapResponse.Source.
        int httpCode = (int)httpResponse.StatusCode;

        string responseBody;
        try
        {
            responseBody = httpResponse.Content
              .ReadAsStringAsync()
              .ConfigureAwait(false)
              .GetAwaiter()
              .GetResult();
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException(
                $"Failed to read response body: {ex.Message}", ex);
        }

        // The response body should be a single JSON object. If it is not, it is an unexpected and exceptional failure, and we want to propagate it.
        JsonElement jsonElement;
        try
        {
            // A body that is not valid JSON throws JsonException. A valid JSON value that is not
            // an object fails later, at EnumerateObject.
            jsonElement = JsonDocument.Parse(responseBody).RootElement;
        }
        catch (JsonException ex)
        {
            // Only the first 200 characters of the body are quoted. A 500-character body shows
            // 200, and a 50-character body shows all of it.
            throw new InvalidOperationException(
                $"Failed to parse JSON from StarWrap at '{new string(responseBody[..Math.Min(200, responseBody.Length)])}': {ex.Message}", ex);
        }

        // The json should contain apiKey, exitCode, serverSession, stderr and stdout. These are defined by Torque,
        // and are therefore not directly under our control. Again, if this deserialization fails,
        // expose it as an "exceptional" failure.
        try
        {
            // Property names are sorted and joined with ", ". An empty object throws from
            // Aggregate, which the catch below wraps.
            string keys = jsonElement
                .EnumerateObject()
                .Select(p => p.Name)
                .OrderBy(n => n)
                .Aggregate((a, b) => $"{a}, {b}");

            // Exactly these five names must be present. A missing, extra or duplicated property
            // changes the joined string and is rejected.
            if (keys != "apiKey, exitCode, serverSession, stderr, stdout")
            {
                throw new InvalidOperationException(
                    $"Unexpected JSON data: '{responseBody}'");
            }

            // GetInt32 throws if exitCode is not a JSON number that fits in an int.
            int torqueCode = jsonElement
                .GetProperty("exitCode")
                .GetInt32();

            // An explicit JSON null for serverSession is rejected here, because Create puts the
            // value straight into a header.
            string sessionData = jsonElement
                .GetProperty("serverSession")
                .GetString()
                ?? throw new InvalidOperationException("serverSession was null in StarWrap response.");

            // stdout and stderr may be JSON null and then stay null, which Create's error message
            // handles.
            string? stdout = jsonElement.TryGetProperty("stdout", out JsonElement stdoutElement)
                ? stdoutElement.GetString()
                : null;

            string? stderr = jsonElement.TryGetProperty("stderr", out JsonElement stderrElement)
                ? stderrElement.GetString()
                : null;

            string? apiKey = jsonElement.TryGetProperty("apiKey", out JsonElement apiKeyElement)
                ? apiKeyElement.GetString()
                : null;

            // A null or empty apiKey throws ArgumentException here, which the catch below rewraps
            // as InvalidOperationException.
            ArgumentException.ThrowIfNullOrEmpty(apiKey);

            return new StarWrapResponse(
                httpCode,
                torqueCode,
                sessionData,
                stdout,
                stderr,
                apiKey);
        }
        catch (Exception ex)
        {
            // Every failure while dissecting the reply, including the unexpected-data exception
            // above, is rewrapped here with the full body included.
            throw new InvalidOperationException(
                $"Unable to dissect response body: '{responseBody}': {ex.Message}", ex);
        }
    }

    private static string GetStarWrapService()
    {
        const string service = "StarWrap.exe";
        string applicationPath = AppContext.BaseDirectory;

        // Both results are resolved against the application base directory. Linux uses
        // StarWrap-mono under it, and other systems use ../platforms/StarWrap.win32. GetFullPath
        // collapses the "..".
        return RuntimeInformation.IsOSPlatform(OSPlatform.Linux)
            // Linux development environment does not contain StarWrap.
            // If a legacy platform is being worked on for some bizarre reason, simulate it.
            // (Real releases are delivered with a platforms directory in the bundle.)
            ? Path.GetFullPath(Path.Combine(applicationPath, "StarWrap-mono", service))

            : Path.GetFullPath(Path.Combine(applicationPath, "..", "platforms", "StarWrap.win32", service));
    }

    /// <summary>
    /// Immediately starts the StarWrap process, without waiting for its completion.
    /// </summary>
    public static void StartStarWrap()
    {
        string location = GetStarWrapService();

        // Checking first gives a clear message naming the full path, instead of a process-start
        // failure.
        if (File.Exists(location) is false)
        {
            throw new InvalidOperationException($"StarWrap service does not exist: {location}");
        }

        ProcessStartInfo psi;
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            // On Linux the executable is launched through mono, with its path as the only
            // argument.
            psi = new ProcessStartInfo("mono")
            {
                ArgumentList = { location }
            };
        }
        else
        {
            psi = new ProcessStartInfo(location);
        }

        // The process is started and left running. This method neither waits for it nor keeps the
        // Process object.
        Process? p = Process.Start(psi) ?? throw new InvalidOperationException("StarWrap location could not be executed.");
    }

    /// <param name="Source">WWW response from StarWrap</param>
    /// <param name="Torque">Torque error code in the payload</param>
    /// <param name="ServerSession">Session data to cache in the prepared client</param>
    /// <param name="Stdout">Server standard out</param>
    /// <param name="Stderr">Server stardard error</param>
    /// <param name="ApiKey">Tokenless key data, sent as the API key header of the prepared client</param>
    private record StarWrapResponse(
        int Source,
        int Torque,
        string ServerSession,
        string? Stdout,
        string? Stderr,
        string ApiKey);

    private static void EnsureValidBaseUrl(string baseUrl)
    {
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("baseUrl missing.", nameof(baseUrl));

        // The constructed Uri is discarded. Construction alone makes strings the Uri constructor
        // rejects throw UriFormatException before Create builds anything.
        Uri url = new(baseUrl);
    }
}
