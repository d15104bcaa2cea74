using System.Diagnostics;

namespace DorvoZa.Identity.Client;

/// <summary>
/// Authentication settings shared by the client flavours
/// </summary>
public class AuthenticationSettings
{
	#region Methods

	/// <summary>
	/// Opens the given URL in the system's web browser
	/// </summary>
	/// <param name="url">the url to open</param>
	public virtual void OpenPage(string url)
	{
		using var _ = Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
	}

	#endregion
}
