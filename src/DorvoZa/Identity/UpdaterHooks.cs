/*
 * Records carrying an install package's local path and two checksums to compare.
 */
namespace DorvoZa.Identity;

public record DownloadInstallPackageData(string LocalPath);

public record UpdateCheckData(string ChecksumToCheck, string ChecksumAgainst);
