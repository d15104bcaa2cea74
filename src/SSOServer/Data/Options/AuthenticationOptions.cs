using SSOServer.Models;
using SSOServer.Services;

namespace SSOServer.Data.Options;

public class AuthenticationOptions
{
    #region Persistent Storage
    /// <summary>
    /// Allow audit trail capture
    /// </summary>
    public bool AuditOauthCodeRequest { get; set; }
    #endregion Persistent Storage

    #region Authentication
    /// <summary>
    /// Secret used for JWTs
    /// </summary>
    public string Secret { get; set; } = null!;
    #endregion Authentication

    #region Legacy Authentication
    /// <summary>
    /// Allows bypass of authentication via API, this flag should always be false
    /// </summary>
    public bool AllowAuthenticationBypass { get; set; }

    /// <summary>
    /// Duration for which auth is cached for after legacy system succeeds authentication
    /// </summary>
    public TimeSpan AuthenticationValidity { get; set; } = TimeSpan.FromHours(8);

    /// <summary>
    /// Is session parsed to legacy site
    /// </summary>
    public bool EmptySession { get; set; }

    /// <summary>
    /// Controls whether sign-in is handed over to the legacy system at LegacyAuthenticationUrl.
    /// </summary>
    public bool UsesLegacyAuthentication { get; set; }

    /// <summary>
    /// The endpoint for the legacy authentication system
    /// </summary>
    public string LegacyAuthenticationUrl { get; set; } = null!;

    /// <summary>
    /// Starts with every application type present and mapped to null, so a lookup by any enum value
    /// finds a key even when configuration sets no policy.
    /// </summary>
    public Dictionary<ApplicationType, Policy?> ApplicationPolicies { get; set; } =
        Enum.GetValues<ApplicationType>().ToDictionary(x => x, _ => (Policy?)null);
    #endregion Legacy Authentication
}
