namespace DorvoZa.Identity.Contracts;

/// <summary>The body of GET {api}/Project/resolve-program.</summary>
public record ResolveProgramRequest(string Domain, string Program, string ProjectSlug);

/// <summary>The answer of {api}/Project/resolve-program.</summary>
public class ResolveResponse
{
}

/// <summary>The kind of coupon a project's registration takes.</summary>
public enum CouponType
{
}
