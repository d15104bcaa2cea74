namespace DorvoZa.Identity.Client;

internal partial class RuntimeContext
{
	#region Properties

	/// <summary>
	/// Version of the running DLL
	/// </summary>
	public Version? VersionData { get; private set; }

	#endregion
	#region Methods

	private Version? ResolveVersion() => typeof(RuntimeContext).Assembly.GetName().Version;

	#endregion
}
