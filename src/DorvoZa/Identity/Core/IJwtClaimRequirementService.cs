namespace DorvoZa.Identity.Core;

/// <summary>
/// Evaluates JWT claim requirements for incoming requests and
/// determines whether the requester satisfies per-app or per-path
/// claim requirements defined in _apps.json.
/// </summary>
public interface IJwtClaimRequirementService
{
    /// <summary>
    /// Evaluates the given claims against requirements for the specified request path.
    /// </summary>
    /// <param name="requestPath">The HTTP request path (e.g., "/mcp/bbsdk/mcp")</param>
    /// <param name="jwtClaims">Parsed JWT claim dictionary from the request</param>
    /// <returns>Evaluation result indicating success or failure with specific errors</returns>
    JwtClaimEvaluationResult Evaluate(string requestPath, Dictionary<string, string> jwtClaims);
}
