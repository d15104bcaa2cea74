using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.DesktopApp;

/// <summary>The logger used when no logger factory is registered: discards everything.</summary>
internal sealed class DummyLogger<T> : NullLogger<T>;
