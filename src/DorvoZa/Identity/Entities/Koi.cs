/*
 * Entity Framework record linking a user hash and vehicle VIN to three double-precision readings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DorvoZa.Identity.Entities;
public class Koi
{
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// Both required strings default to empty, so a new instance never holds null before it is
    /// filled.
    /// </summary>
    [Required]
    [MaxLength(255)]
    public string UserHash { get; set; } = string.Empty;

    [Required]
    [MaxLength(50)]
    public string VehicleVin { get; set; } = string.Empty;

    [Column(TypeName = "double precision")]
    public double EgrDelta { get; set; }

    [Column(TypeName = "double precision")]
    public double MafDelta { get; set; }

    [Column(TypeName = "double precision")]
    public double StftValue { get; set; }
}
