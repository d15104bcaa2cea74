namespace DorvoZa.Identity.Client;

/// <summary>
/// A log output the client can be given (see <c>Teldevel.Identity.Client.ClientLogOutput.LogOutput</c>).
/// </summary>
public interface ILogOutput
{
}
