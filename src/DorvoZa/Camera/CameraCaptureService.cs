/*
 * Saves one JPEG frame from a camera source to a file and reports the outcome as a
 * CameraCaptureResult. CaptureFromUriAsync sends rtsp URIs to a raw RTSP exchange over TCP
 * (DESCRIBE, SETUP, PLAY, frame read, TEARDOWN) and every other URI to an HTTP GET that accepts
 * either a single JPEG or a multipart stream. Both paths find the frame through the JPEG start (FF
 * D8) and end (FF D9) markers, except that an HTTP body already starting with FF D8 is saved
 * whole. Expected failures come back as reason codes; network, timeout and file errors are not
 * caught here and reach the caller as exceptions.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DorvoZa.Camera;

public static class CameraCaptureService
{
    /// <summary>
    /// Only the output path is checked up front. The scheme is compared case-insensitively, and any
    /// scheme other than rtsp takes the HTTP path.
    /// </summary>
    public static async Task<CameraCaptureResult> CaptureFromUriAsync(
        Uri sourceUri,
        string outputPath,
        string? username,
        string? password,
        CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(outputPath))
        {
            return new CameraCaptureResult(false, "invalid_output_path", null);
        }

        if (sourceUri.Scheme.Equals("rtsp", StringComparison.OrdinalIgnoreCase))
        {
            return await CaptureRtspAsync(sourceUri, outputPath, username, password, cancellationToken);
        }

        return await CaptureHttpAsync(sourceUri, outputPath, username, password, cancellationToken);
    }

    private static async Task<CameraCaptureResult> CaptureHttpAsync(
        Uri sourceUri,
        string outputPath,
        string? username,
        string? password,
        CancellationToken cancellationToken)
    {
        // A new handler and client are built for each capture and disposed on return. Credentials
        // are attached only for a non-blank username, and a null password becomes an empty string.
        using var handler = new SocketsHttpHandler
        {
            AllowAutoRedirect = true,
            Credentials = string.IsNullOrWhiteSpace(username)
                ? null
                : new NetworkCredential(username, password ?? ""),
            PreAuthenticate = true,
        };

        using var client = new HttpClient(handler)
        {
            Timeout = TimeSpan.FromSeconds(8),
        };

        // ResponseHeadersRead returns as soon as the headers arrive, so an endless MJPEG stream
        // can be read piece by piece instead of being buffered to its end.
        using var response = await client.GetAsync(sourceUri, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            // Any non-success status becomes a reason such as http_401, and no file is written.
            return new CameraCaptureResult(false, $"http_{(int)response.StatusCode}", null);
        }

        // Multipart bodies are read only until the first frame is complete; other bodies are buffered whole.
        var media = response.Content.Headers.ContentType?.MediaType?.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) == true
            ? await ReadUntilFirstJpegAsync(response.Content, cancellationToken)
            : await response.Content.ReadAsByteArrayAsync(cancellationToken);
        // A body that already starts with the JPEG start marker, as a single snapshot does, is
        // written unchanged; its end marker is not checked.
        if (LooksLikeJpeg(media))
        {
            await File.WriteAllBytesAsync(outputPath, media, cancellationToken);
            return new CameraCaptureResult(true, "ok", outputPath);
        }

        // Otherwise, for example when a multipart body begins with a boundary line and part
        // headers, the first marker-delimited frame is cut out of the bytes.
        var jpeg = ExtractJpegFromMultipart(media);
        if (jpeg.Length == 0)
        {
            return new CameraCaptureResult(false, "no_jpeg_frame", null);
        }

        await File.WriteAllBytesAsync(outputPath, jpeg, cancellationToken);
        return new CameraCaptureResult(true, "ok", outputPath);
    }

    /// <summary>
    /// Accumulates the body in 8 KiB reads and stops after the first read that completes a frame,
    /// or when the stream ends. After each read everything so far is copied and searched again, so
    /// the result holds the whole frame plus whatever else came in the same read. On an early
    /// stream end the partial bytes are returned, and the caller then reports no_jpeg_frame.
    /// </summary>
    private static async Task<byte[]> ReadUntilFirstJpegAsync(HttpContent content, CancellationToken cancellationToken)
    {
        await using var body = await content.ReadAsStreamAsync(cancellationToken);
        var ms = new MemoryStream();
        var buffer = new byte[8192];
        while (true)
        {
            var count = await body.ReadAsync(buffer.AsMemory(0, buffer.Length), cancellationToken);
            if (count <= 0)
            {
                break;
            }

            ms.Write(buffer, 0, count);
            if (ExtractJpegFromMultipart(ms.ToArray()).Length > 0)
            {
                break;
            }
        }

        return ms.ToArray();
    }

    /// <summary>
    /// Runs the RTSP steps in a fixed order over one TCP connection: DESCRIBE, SETUP and PLAY with
    /// CSeq 1 to 3, then one frame read and TEARDOWN with CSeq 4. The order matters because PLAY
    /// and TEARDOWN carry the session id that SETUP returns. A failed step returns its reason at
    /// once, and disposal then closes the connection without a TEARDOWN.
    /// </summary>
    private static async Task<CameraCaptureResult> CaptureRtspAsync(
        Uri sourceUri,
        string outputPath,
        string? username,
        string? password,
        CancellationToken cancellationToken)
    {
        var cred = string.IsNullOrWhiteSpace(username) ? null : new NetworkCredential(username, password ?? "");
        // Uri gives -1 as the port for a scheme it has no default for, so a URI without an
        // explicit port falls back to 554, the standard RTSP port.
        using var tcp = await ConnectSocketAsync(sourceUri.Host, sourceUri.Port > 0 ? sourceUri.Port : 554, cancellationToken);
        await using var stream = tcp.GetStream();

        // Starts as "1" and serves both as the SETUP track number and as the session id when
        // SETUP's reply has no Session header.
        var sessionId = "1";
        var setupPath = BuildSetupTrackUri(sourceUri, sessionId);
        var describe = await SendRtspRequestAsync(stream, "DESCRIBE", sourceUri.ToString(), 1, null, cred, cancellationToken);
        if (!describe.success)
        {
            return new CameraCaptureResult(false, describe.reason, null);
        }

        var setup = await SendRtspRequestAsync(stream, "SETUP", setupPath, 2, null, cred, cancellationToken);
        if (!setup.success)
        {
            return new CameraCaptureResult(false, setup.reason, null);
        }

        // Only a non-blank Session value from SETUP replaces the default; RtspHeaderValue has
        // already cut off parameters after ';'.
        if (!string.IsNullOrWhiteSpace(setup.session))
        {
            sessionId = setup.session;
        }

        var play = await SendRtspRequestAsync(stream, "PLAY", sourceUri.ToString(), 3, sessionId, cred, cancellationToken);
        if (!play.success)
        {
            return new CameraCaptureResult(false, play.reason, null);
        }

        // Media is read from this same connection because SETUP asked for TCP-interleaved
        // transport.
        var jpeg = await ReceiveRtspMjpegFrameAsync(stream, cancellationToken);
        if (jpeg.Length > 0)
        {
            await File.WriteAllBytesAsync(outputPath, jpeg, cancellationToken);
            // The file is written before TEARDOWN is sent, and no reply to TEARDOWN is awaited.
            await SendRtspRequestAsync(stream, "TEARDOWN", sourceUri.ToString(), 4, sessionId, cred, cancellationToken);
            return new CameraCaptureResult(true, "ok", outputPath);
        }

        await SendRtspRequestAsync(stream, "TEARDOWN", sourceUri.ToString(), 4, sessionId, cred, cancellationToken);
        return new CameraCaptureResult(false, "no_rtp_jpeg", null);
    }

    /// <summary>
    /// The cancellation registration closes the client if the token fires during the connect. It is
    /// disposed when the method returns, so a later cancellation no longer closes the socket.
    /// </summary>
    private static async Task<TcpClient> ConnectSocketAsync(string host, int port, CancellationToken cancellationToken)
    {
        var client = new TcpClient();
        await using var ct = cancellationToken.Register(() => client.Close());
        client.ReceiveTimeout = 8000;
        client.SendTimeout = 8000;
        await client.ConnectAsync(host, port);
        return client;
    }

    /// <summary>
    /// Writes one RTSP request and, except for TEARDOWN, reads one response. Only a status line
    /// starting with RTSP/1.0 200 or 201 counts as success; any other status, including an
    /// authentication challenge, gives rtsp_status_non_200. On success the Session header value is
    /// returned, or null when it is absent.
    /// </summary>
    private static async Task<(bool success, string? reason, string? session)> SendRtspRequestAsync(
        NetworkStream stream,
        string method,
        string uri,
        int cseq,
        string? session,
        NetworkCredential? credentials,
        CancellationToken cancellationToken)
    {
        var builder = new StringBuilder();
        builder.Append($"{method} {uri} RTSP/1.0\r\n");
        builder.Append($"CSeq: {cseq}\r\n");
        builder.Append("User-Agent: DorvoZaViewer/1.0\r\n");
        if (method == "SETUP")
        {
            // Asks for RTP over the RTSP connection itself, on interleaved channels 0 and 1, so no
            // UDP ports are needed.
            builder.Append("Transport: RTP/AVP/TCP;unicast;interleaved=0-1\r\n");
        }
        if (!string.IsNullOrWhiteSpace(session))
        {
            builder.Append($"Session: {session}\r\n");
        }
        if (credentials is not null)
        {
            // When credentials are present, Basic credentials go out with every request without
            // waiting for a challenge: username:password in ASCII, Base64-encoded, so user a with
            // password b gives Basic YTpi.
            var token = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{credentials.UserName}:{credentials.Password}"));
            builder.Append($"Authorization: Basic {token}\r\n");
        }
        // The blank line ends the header block; no request body is ever sent.
        builder.Append("\r\n");

        var payload = Encoding.ASCII.GetBytes(builder.ToString());
        await stream.WriteAsync(payload, 0, payload.Length, cancellationToken);
        await stream.FlushAsync(cancellationToken);
        // TEARDOWN's answer is not read: after PLAY it comes among the media the server is still sending.
        if (method == "TEARDOWN")
        {
            return (true, null, null);
        }

        var response = await ReadRtspResponseAsync(stream, cancellationToken);
        if (!response.StartsWith("RTSP/1.0 200", StringComparison.OrdinalIgnoreCase)
            && !response.StartsWith("RTSP/1.0 201", StringComparison.OrdinalIgnoreCase))
        {
            return (false, "rtsp_status_non_200", null);
        }

        var sessionFromResponse = RtspHeaderValue(response, "Session");
        return (true, null, sessionFromResponse);
    }

    private static async Task<string> ReadRtspResponseAsync(NetworkStream stream, CancellationToken cancellationToken)
    {
        var ms = new MemoryStream();
        var buffer = new byte[1024];
        var seenTerminator = false;
        while (true)
        {
            // Reads continue until the header's blank line and any Content-Length body have arrived.
            // Bytes after that in the same read are kept in the response.
            var count = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
            if (count <= 0)
            {
                break;
            }

            ms.Write(buffer, 0, count);
            // The whole buffer is decoded and searched again after each read, so a terminator
            // split across two reads is still found.
            var text = Encoding.ASCII.GetString(ms.ToArray());
            var headerEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (headerEnd >= 0)
            {
                var contentLength = int.TryParse(RtspHeaderValue(text[..headerEnd], "Content-Length"), out var parsed) ? parsed : 0;
                // Example: with the blank line starting at index 120 and Content-Length 300,
                // completion needs 120 + 4 + 300 = 424 bytes. A missing or non-numeric
                // Content-Length counts as 0, so the headers alone complete the response.
                if (ms.Length >= headerEnd + 4 + contentLength)
                {
                    seenTerminator = true;
                    break;
                }
            }
        }

        // When the stream ends first, whatever was read so far is returned, possibly an empty
        // string.
        return seenTerminator ? Encoding.ASCII.GetString(ms.ToArray()) : Encoding.ASCII.GetString(ms.ToArray());
    }

    /// <summary>
    /// Pulls one JPEG frame from the raw connection in two phases, each limited to 8 seconds:
    /// scanning for the start marker, then copying bytes up to the end marker. Bytes are matched as
    /// they arrive, without separating interleaved or RTP headers from the payload. A timeout
    /// cancels the linked token, which is also passed to any read still pending, and returns an
    /// empty array.
    /// </summary>
    private static async Task<byte[]> ReceiveRtspMjpegFrameAsync(NetworkStream stream, CancellationToken cancellationToken)
    {
        var header = new byte[4];
        const int soiTimeoutMs = 8000;
        using var frameCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        var soiTask = ReadUntilJpegStartAsync(stream, header, frameCts.Token);
        var soiWait = await Task.WhenAny(soiTask, Task.Delay(soiTimeoutMs, frameCts.Token));
        if (soiWait != soiTask)
        {
            frameCts.Cancel();
            return Array.Empty<byte>();
        }

        // Task.Run lets the copying phase run under its own timeout. It awaits the scan, which has
        // already finished, and starts from its result.
        var framePayloadTask = Task.Run(async () =>
        {
            var hasSoi = await soiTask;
            if (!hasSoi)
            {
                return Array.Empty<byte>();
            }

            var ms = new MemoryStream();
            // The scan used up the start marker, so both bytes are written back and the output
            // begins as a full JPEG.
            ms.WriteByte(0xFF);
            ms.WriteByte(0xD8);

            var prev = (byte)0xFF;
            while (true)
            {
                var one = new byte[1];
                var count = await stream.ReadAsync(one, 0, 1, frameCts.Token);
                if (count <= 0)
                {
                    break;
                }

                var current = one[0];
                ms.WriteByte(current);
                // The loop stops at the first FF D9 pair, which stays as the last two bytes. If
                // the stream ends first, the bytes read so far are returned without an end marker.
                if (prev == 0xFF && current == 0xD9)
                {
                    break;
                }
                prev = current;
            }

            return ms.ToArray();
        });
        // This second delay starts only after the start marker was found, so a capture can take up
        // to about 16 seconds in all.
        var frameWait = await Task.WhenAny(framePayloadTask, Task.Delay(soiTimeoutMs, frameCts.Token));
        if (frameWait != framePayloadTask)
        {
            frameCts.Cancel();
            return Array.Empty<byte>();
        }

        var frameData = await framePayloadTask;
        if (frameData.Length == 0)
        {
            return Array.Empty<byte>();
        }

        return frameData;
    }

    /// <summary>
    /// Reads one byte at a time into the first slot of the buffer and returns true when an FF byte
    /// is directly followed by D8. It returns false when the stream ends or after 131072 bytes (128
    /// KiB) without a match. previous starts at 0, so the first byte can never complete the marker.
    /// </summary>
    private static async Task<bool> ReadUntilJpegStartAsync(NetworkStream stream, byte[] header, CancellationToken cancellationToken)
    {
        var bytesRead = 0;
        var previous = (byte)0;

        while (true)
        {
            var count = await stream.ReadAsync(header.AsMemory(0, 1), cancellationToken);
            if (count <= 0)
            {
                return false;
            }

            var value = header[0];
            bytesRead++;
            if (bytesRead > 131072)
            {
                return false;
            }

            if (previous == 0xFF && value == 0xD8)
            {
                return true;
            }

            previous = value;
        }
    }

    private static bool LooksLikeJpeg(byte[] bytes)
    {
        // Only the two leading bytes are checked, and an array shorter than two bytes is never
        // taken as JPEG.
        return bytes.Length >= 2
               && bytes[0] == 0xFF
               && bytes[1] == 0xD8;
    }

    /// <summary>
    /// Cuts out the frame running from the first FF D8 to the first FF D9 after it, with both
    /// markers kept. An array shorter than four bytes cannot hold both markers, so it gives an
    /// empty array, as does a missing marker.
    /// </summary>
    private static byte[] ExtractJpegFromMultipart(byte[] bytes)
    {
        if (bytes.Length < 4)
        {
            return Array.Empty<byte>();
        }

        var soi = IndexOf(bytes, 0, new byte[] { 0xFF, 0xD8 });
        if (soi < 0)
        {
            return Array.Empty<byte>();
        }

        var eoiStart = soi + 2;
        var eoi = IndexOf(bytes, eoiStart, new byte[] { 0xFF, 0xD9 });
        if (eoi < 0)
        {
            return Array.Empty<byte>();
        }

        // Example: a start at 10 and an end marker at 50 give 50 - 10 + 2 = 42 bytes, covering
        // indices 10 through 51.
        var length = eoi - soi + 2;
        var output = new byte[length];
        Buffer.BlockCopy(bytes, soi, output, 0, length);
        return output;
    }

    private static int IndexOf(byte[] haystack, int start, byte[] needle)
    {
        // A plain forward search from start. The bound keeps i + j inside the array, and a start
        // past the last possible position returns -1 without reading.
        for (var i = start; i <= haystack.Length - needle.Length; i++)
        {
            var match = true;
            for (var j = 0; j < needle.Length; j++)
            {
                if (haystack[i + j] != needle[j])
                {
                    match = false;
                    break;
                }
            }

            if (match)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Example: a source whose path is /live/ and whose query is ?profile=2 yields
    /// .../live/trackID=1?streaming=rtp&amp;profile=2, because the trailing slash is trimmed first
    /// and the original query is appended after streaming=rtp.
    /// </summary>
    private static string BuildSetupTrackUri(Uri sourceUri, string sessionId)
    {
        var baseUri = sourceUri.GetLeftPart(UriPartial.Path).TrimEnd('/');
        var suffix = "?streaming=rtp";
        if (!string.IsNullOrWhiteSpace(sourceUri.Query))
        {
            suffix = $"{suffix}&{sourceUri.Query.TrimStart('?')}";
        }

        return $"{baseUri}/trackID={sessionId}{suffix}";
    }

    /// <summary>
    /// Returns the value of the first header line whose name matches case-insensitively, cut at the
    /// first ';' and trimmed, so Session: abc123;timeout=60 gives abc123. Lines with no colon, such
    /// as the status line, and lines starting with one are skipped; null means no match.
    /// </summary>
    private static string? RtspHeaderValue(string response, string name)
    {
        foreach (var line in response.Split("\r\n", StringSplitOptions.RemoveEmptyEntries))
        {
            var split = line.IndexOf(':');
            if (split <= 0)
            {
                continue;
            }

            if (!line.AsSpan(0, split).Equals(name.AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            var value = line[(split + 1)..].Split(';', 2, StringSplitOptions.TrimEntries);
            return value.Length == 0 ? null : value[0];
        }

        return null;
    }
}

/// <summary>
/// reason is "ok" on success or a code such as invalid_output_path, http_404, no_jpeg_frame,
/// rtsp_status_non_200 or no_rtp_jpeg on failure; path is set only on success.
/// </summary>
public sealed record CameraCaptureResult(bool success, string reason, string? path);
