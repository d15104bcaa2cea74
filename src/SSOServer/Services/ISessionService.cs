namespace SSOServer.Services;

/// <summary>
/// Session handling of the platform; the controller takes it but calls nothing on it yet.
/// </summary>
public interface ISessionService
{
}

public class SessionService : ISessionService
{
}
