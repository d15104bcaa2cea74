using System.Diagnostics;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Client;

/// <summary>
/// Gives access to the <see cref="ILogger{TCategoryName}"/> instance the client uses for authentication.
/// </summary>
public class AuthenticationLogger(ILogger logger) : ILoggerFactory, ILogOutput


{
	/// <summary>
	/// Logs a trace <see paramref="message" />
	/// </summary>

	[DebuggerStepThrough]
	public void Trace(string message, params object[] args) => logger.LogTrace(message, args);

	/// <summary>
	/// Logs a debug <see paramref="message" />
	/// </summary>

	[DebuggerStepThrough]
	public void Debug(string message, params object[] args) => logger.LogDebug(message, args);

	/// <summary>
	/// Logs a information <see paramref="message" />
	/// </summary>

	[DebuggerStepThrough]
	public void Information(string message, params object[] args) => logger.LogInformation(message, args);

	/// <summary>
	/// Logs a warning <see paramref="message" />
	/// </summary>

	[DebuggerStepThrough]
	public void Warning(string message, params object[] args) => logger.LogWarning(message, args);

	/// <summary>
	/// Logs a error <see paramref="message" />
	/// </summary>

	[DebuggerStepThrough]
	public void Error(string message, params object[] args) => logger.LogError(message, args);

	/// <summary>
	/// Logs a critical <see paramref="message" />
	/// </summary>

	[DebuggerStepThrough]
	public void Critical(string message, params object[] args) => logger.LogCritical(message, args);

	#region ILoggerFactory methods

	/// <summary>
	/// Adding providers does nothing here, because every category already routes to the single
	/// wrapped logger.
	/// </summary>
	void ILoggerFactory.AddProvider(ILoggerProvider provider)
	{
	}

	/// <summary>
	/// The category name is ignored, so every logger the sign-in library asks for writes to the
	/// same logger.
	/// </summary>
	ILogger ILoggerFactory.CreateLogger(string categoryName) => logger;

	/// <summary>
	/// Disposing does nothing, since the wrapped logger is passed in rather than owned, so its
	/// lifetime stays with the caller.
	/// </summary>
	void IDisposable.Dispose()
	{
	}

	#endregion
}
