namespace SSOServer.Controllers.Platform;

/// <summary>
/// The position of an endpoint in the protocol sequence (authorize, discovery, token, user info).
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class EndpointOrderAttribute(int order) : Attribute
{
    public int Order { get; } = order;
}
