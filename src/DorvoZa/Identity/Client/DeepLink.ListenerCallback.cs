namespace DorvoZa.Identity.Client;

internal partial class DeepLink
{
	#region Methods

	/// <summary>
	/// Hands the received URI to the link's listener task and waits until the listener has taken it
	/// </summary>
	private async Task Callback<T>(DeepLink link, string? uri, T? state, CancellationToken cancellationToken)
	{
		if (uri is null || link.ListenerTask is null)
			return;

		var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		link.ListenerTask(uri, completion);
		await completion.Task.WaitAsync(cancellationToken).ConfigureAwait(false);
	}

	#endregion
}
