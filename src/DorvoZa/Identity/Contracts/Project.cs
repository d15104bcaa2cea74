/*
 * Describes a project as the project list endpoint returns it. Display fields are serialized as
 * JSON.
 */
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Contracts;

public class Project
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Slug { get; set; }
    
    public string? FaviconUrl { get; set; }
    public string? LogoUrl { get; set; }
    public string? SchoolLogoUrl { get; set; }
    public string? SchoolName { get; set; }
    public string? EntryCode { get; set; }
    
    /// <summary>
    /// These flags and the coupon are excluded from JSON serialization and deserialization, so they
    /// are only set in code.
    /// </summary>
    [JsonIgnore]
    public bool? DemoMode { get; set; }
    
    [JsonIgnore]
    public bool? EnableRegCoupon { get; set; }
    
    [JsonIgnore]
    public CouponType? RegistrationCoupon { get; set; }
}
