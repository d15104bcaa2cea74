/*
 * Immutable record for one file's name, optional path, byte size and date text.
 */
namespace DorvoZa.Identity.Models
{
    public record FileData(string FileName, string? Path, long SizeInBytes, string Date);
}
