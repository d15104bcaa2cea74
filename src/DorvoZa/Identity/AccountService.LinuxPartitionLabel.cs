/*
 * Finds a partition whose label is dorvoza- followed by digits in lsblk output and reads its
 * serial from sysfs. The partition name goes through TryParsePartitionFingerprintAsync to obtain
 * its parent disk name, and the serial is read from /sys/block/<disk>/<partition>/serial. Empty
 * command output, no matching line, no parent disk or an unreadable file each give null.
 */
using System.Text.RegularExpressions;

namespace DorvoZa.Identity;

public partial class AccountService
{
    private async Task<string?> TryReadLinuxPartitionSerialLabelAsync(CancellationToken cancellationToken = default)
    {
        var args = new[]
        {
            "-f",
            "PARTLABEL LIKE '%dorvoza-%'",
            "-o",
            "KERNEL,PARTLABEL,BOOT",
        };
        var partitions = await TryReadCommandLineOutputAsync("lsblk", args, cancellationToken);
        string foundPartition = null;
        bool found = false;

        if(string.IsNullOrWhiteSpace(partitions))
        {
            return null;
        }

        foreach (var line in partitions.ReplaceLineEndings("\n").Split('\n'))
        {
            // A bootable match sets found, and the next pass stops the loop, so the first
            // partition flagged with * wins; without any flag the last matching line is kept. For
            // example, lines "sda1 dorvoza-1", "sdb2 dorvoza-2 *", "sdc1 dorvoza-3" yield sdb2.
            if(found)
            {
                break;
            }
            var match = LinuxPartitionSerialLabelRegex().Match(line);

            if (!match.Success)
            {
                continue;
            }

            //If the user boots from the partition, use it because it's most likely what the user started the computer up from.
            if(match.Groups[2].Value == "*")
            {
                found = true;
            }

            foundPartition = match.Groups[1].Value.Trim();
        }

        if (string.IsNullOrWhiteSpace(foundPartition))
        {
            return null;
        }
        var entry = await TryParsePartitionFingerprintAsync(foundPartition, cancellationToken);
        if (entry is null)
        {
            return null;
        }

        return await TryReadSysfsTextAsync(Path.Combine(
            "/sys/block",
            $"{entry.Value.Whole}",
            $"{entry.Value.Part}",
            "serial"), cancellationToken);
    }
}
