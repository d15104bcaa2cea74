using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

/// <summary>
/// Only accepted diff to OidcDescriptor format that can be utilized by software and backend (PII this software special exception):
/// Identity Client Id (unambigious OIDC identity). This is identityId=clientId claim.
/// ProgramName is interpreted as app_name making this truly collision-proof.
/// Hardware Certificate is authoritative proof the given software is asking.
/// App key is collecting up-to-date software info and signing it with the above. 
/// </summary>
public class SoftwareDescriptor
{
#region F E I L D S / P R O P S

    /// <summary>
    /// The JSON names are the wire contract with the identity provider; renaming a property keeps
    /// the same field, but changing a name attribute breaks it.
    /// </summary>
    [JsonPropertyName("app_name")]
    public required string ProgramName { get; set; }

    [JsonPropertyName("app_version")]
    public required string ProgramVersion { get; set; }

    /// <summary>
    /// Optional, unlike the required members, so the parameterless constructor can leave it null.
    /// </summary>
    [JsonPropertyName("identity_client_id")]
    public string? IdentityClientId { get; set; } = null!;

    [JsonPropertyName("hardware_certificate")]
    public required X509CertificateBundle HardwareCertificate { get; set; }

    [JsonPropertyName("app_key")]
    public string? AppKey { get; set; } // Base64

    #endregion // F E I L D S / P R O P S

    #region I N I T

    /// <summary>
    /// Kept for deserialization; object initializers must still set every required member.
    /// </summary>
    public SoftwareDescriptor() { }

    /// <summary>
    /// SetsRequiredMembers lets callers skip the required checks; this constructor must assign
    /// every required property to keep that true.
    /// </summary>
    [SetsRequiredMembers]
    public SoftwareDescriptor(X509CertificateBundle hardwareCertificate, string softwareName, string softwareVersion, string quiverId)
    {
        HardwareCertificate = hardwareCertificate;
        ProgramName = softwareName;
        ProgramVersion = softwareVersion;
        // The quiverId argument becomes identity_client_id.
        IdentityClientId = quiverId;
    }

    #endregion // I N I T
}
