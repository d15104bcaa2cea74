using System.IO.Pipes;
using System.Text.Json;
using DorvoZa.Identity.Errors;
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Asks the local logbook host over a named pipe: writes the line "GetLogbooks" and reads one line
/// holding the logbooks as a JSON array.
/// </summary>
public class NamedPipeClientService(string pipeName = "DorvoZa.Identity", int connectTimeoutMs = 5000)
{
    public async Task<ValidationResult<LogbookInfo[]>> GetLogbooks()
    {
        try
        {
            await using var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            await pipe.ConnectAsync(connectTimeoutMs);
            using var reader = new StreamReader(pipe);
            await using var writer = new StreamWriter(pipe) { AutoFlush = true };
            await writer.WriteLineAsync("GetLogbooks");
            var logbooks = JsonSerializer.Deserialize<LogbookInfo[]>(await reader.ReadLineAsync() ?? "null");
            return logbooks is null
                ? ValidationResult<LogbookInfo[]>.Fail(SocketErrors.FailedToGetLogbooks, "no answer")
                : ValidationResult<LogbookInfo[]>.Pass(logbooks);
        }
        catch (Exception ex) when (ex is IOException or TimeoutException or JsonException)
        {
            return ValidationResult<LogbookInfo[]>.Fail(SocketErrors.FailedToGetLogbooks, ex.Message);
        }
    }
}
