namespace DorvoZa.Identity.Core;

/// <summary>
/// Defines JWT claim requirements that must be satisfied for requests
/// to a specific application path.
/// </summary>
public class JwtClaimRequirement
{
    /// <summary>
    /// The path pattern this requirement applies to (e.g., "/mcp/bbsdk/mcp").
    /// Matched against HttpContext.Request.Path using StartsWith.
    /// </summary>
    public string? Path { get; set; }

    /// <summary>
    /// List of claims that must match for the requirement to be satisfied.
    /// </summary>
    public List<JwtClaimRequirementCondition> Conditions { get; set; } = new();
}

/// <summary>
/// Represents a single claim condition within a JWT claim requirement.
/// The claim type and required value are case-sensitive; claim types should
/// use OIDC core vocabulary (e.g., "sub", "email", "is_admin", "instance_ref").
/// </summary>
public class JwtClaimRequirementCondition
{
    /// <summary>
    /// The OIDC claim name (e.g., "sub", "email").
    /// </summary>
    public string ClaimType { get; set; } = "";

    /// <summary>
    /// The required value. For string claims compare exactly; for boolean claims compare
    /// string representation (e.g., "true", "false").
    /// </summary>
    public string RequiredValue { get; set; } = "";
}

/// <summary>
/// Result of evaluating JWT claim requirements against request claims.
/// </summary>
public class JwtClaimEvaluationResult
{
    /// <summary>
    /// True if all requirements are satisfied or no requirements apply.
    /// </summary>
    public bool Success { get; set; } = true;

    /// <summary>
    /// Specific failure reasons listed for logging/debugging.
    /// </summary>
    public List<string> Errors { get; set; } = new();

    /// <summary>
    /// Claims that were successfully matched.
    /// </summary>
    public List<JwtClaimRequirementCondition> RequiredClaims { get; set; } = new();
}
