using System;

namespace DorvoZa.Identity.Client;

internal class AuthenticationUi(AuthenticationSettings settings)
{
	#region Methods

	/// <summary>
	/// Opens a web browser page of the given URL
	/// </summary>
	/// <param name="url">the url to open</param>
	/// <param name="cancellationToken">cancels the pending operation</param>
	public Task OpenPageAsync(string url, CancellationToken cancellationToken)
	{
		// A null, empty or whitespace URL throws here, before any background work starts.
		ArgumentException.ThrowIfNullOrWhiteSpace(url);

		// Opening the page runs on a thread-pool thread. The token only stops it from starting,
		// not once it has begun.
		return Task.Run(() => { settings.OpenPage(url); }, cancellationToken);
	}

	#endregion
}
