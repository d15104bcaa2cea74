/*
 * Holds the discovery metadata values, with defaults used when configuration supplies none. Each
 * ConfigurationKeyName attribute maps a snake_case configuration key onto a property during
 * configuration binding. The attribute has no effect on JSON output, so System.Text.Json writes
 * these properties under their declared names.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using SSOServer.Data.Options;
using SSOServer.Models;
using System.Text.Json.Serialization;

namespace SSOServer.Data;

public class OIDC
{
    #region Public Properties
    /// <summary>
    /// Enum-typed arrays bind from configuration strings that name the enum members.
    /// </summary>
    [ConfigurationKeyName("response_methods_supported")]
    public AuthorisationCodeMethod[] AuthorisationCodeMethods { get; set; } = [AuthorisationCodeMethod.Query];

    [ConfigurationKeyName("claims_supported")]
    public string[] SupportedClaims { get; set; } = ["Name"];

    [ConfigurationKeyName("claims_types_supported")]
    public string[] SupportedClaimTypes { get; set; } = ["Normal"];

    [ConfigurationKeyName("code_challenge_methods_supported")]
    public string[] SupportedCodeChallengeMethods { get; set; } = ["S256"];

    [ConfigurationKeyName("grant_types_supported")]
    public string[] SupportedGrantTypes { get; set; } = ["authorization_code", "refresh_token"];

    /// <summary>
    /// With "pairwise" as the default subject type, the advertised subject identifiers differ per
    /// client.
    /// </summary>
    [ConfigurationKeyName("subject_types_supported")]
    public string[] SupportedSubjectTypes { get; set; } = ["pairwise"];

    [ConfigurationKeyName("token_types_supported")]
    public TokenType[] SupportedTokenTypes { get; set; } = [TokenType.OneToken];

    /// <summary>
    /// "none" is advertised alongside client_secret_basic.
    /// </summary>
    [ConfigurationKeyName("token_endpoint_auth_methods_supported")]
    public string[] SupportedTokenEndpointAuthMethods { get; set; } = ["client_secret_basic", "none"];
    #endregion Public Properties
}
