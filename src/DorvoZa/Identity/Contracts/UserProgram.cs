/*
 * A user's membership in a program, mapped to camelCase JSON fields, together with the kinds of
 * program it can be.
 */
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Contracts;

public class UserProgram
{
    [JsonPropertyName("programId")]
    public int ProgramId { get; set; }
    
    [JsonPropertyName("userProgramId")]
    public int? UserProgramId { get; set; }
    
    [JsonPropertyName("programName")]
    public string? ProgramName { get; set; }
    
    /// <summary>
    /// The JSON field roleName binds to RoleTitle, so renaming either side breaks the mapping.
    /// </summary>
    [JsonPropertyName("roleName")]
    public string? RoleTitle { get; set; }
    
    /// <summary>
    /// Only ProgramId and ProgramType are non-nullable, so they fall back to 0 and IdHub when the
    /// JSON omits them.
    /// </summary>
    [JsonPropertyName("type")]
    public ProgramType ProgramType { get; set; }
    
    [JsonPropertyName("landingUrl")]
    public string? LandingUrl { get; set; }
    [JsonPropertyName("faviconUrl")]
    public string? FaviconUrl { get; set; }
    [JsonPropertyName("logoUrl")]
    public string? LogoUrl { get; set; }
    
}

public enum ProgramType
{
    IdHub,
    Registration,
    Payment,
    Learn
}
