namespace DorvoZa.Identity.Client;

internal partial class RuntimeContext
{
	#region Constructor

	/// <summary>
	/// Runs once, the first time the type is used, so the version is resolved a single time.
	/// </summary>
	static RuntimeContext()
	{
		var Instance = new RuntimeContext();

		// Resolve the version number of the running DLL
		Instance.VersionData = Instance.ResolveVersion();
	}

	#endregion
}
