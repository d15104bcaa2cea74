using Microsoft.Extensions.Logging;

namespace Teldevel.Identity.Client;

public static partial class ClientLogOutput
{
	#region Properties

	/// <summary>
	/// The logging level of the client.
	/// </summary>
	public static LogLevel LogOutputLevel { get; set; }

	/// <summary>
	/// Where the client writes its log, if anywhere.
	/// </summary>
	public static DorvoZa.Identity.Client.ILogOutput? LogOutput { get; set; }

	#endregion
}
