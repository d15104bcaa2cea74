using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;


namespace Teldevel.Identity.Client;

public static partial class ClientLogOutput
{
	#region Extended methods

	/// <summary>
	/// Sets the logging level and resets the log output.
	/// </summary>
	/// <param name="Level">Set the desired logging level.</param>
	public static void Start(LogLevel Level)
	{
		// Setting the level and clearing the output together resets logging.
		LogOutputLevel = Level;
		LogOutput = null;
	}

	#endregion
}
