using System.Net;

namespace DorvoZa.Identity.Client;

internal partial class DeepLink
{
	#region Fields

	/// <summary>
	/// The callback is dropped unless this instance exists and has a listener task.
	/// </summary>
	private static DeepLink? Instance;

	private readonly HttpListener Listener = new();


	#endregion
	#region Properties

	private Action<string, TaskCompletionSource<bool>>? ListenerTask { get; set; }

	private short ListenerTimeOut { get; set; }

	#endregion
	#region Methods

	/// <summary>
	/// This should to be invoked by the implementation of <see cref="MauiApplication.OnNewIntent"/>
	/// </summary>
	/// <param name="Uri">the received callback URI</param>
	// ReSharper disable once MemberCanBePrivate.Global
	public static async Task Callback(string? Uri)
	{
		// An incoming URI is forwarded only while a listener task is set, so callbacks that arrive
		// when none is set are ignored.
		if(Instance is {ListenerTask: {}} uri)
			await Instance.Callback<object>(uri, Uri, default, default);
	}

	#endregion
}
