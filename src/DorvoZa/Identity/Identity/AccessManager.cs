/*
 * Keeps a JSON trust file whose managed_objects array lists applications, and decides whether an
 * app's binary may be updated. Each changing method reads the whole file, copies managed_objects
 * into a list, edits the list and writes back a new document holding only managed_objects, so any
 * other top-level properties are not kept. HandleUpdateRequestAsync only reads the file. It maps
 * the target's trust_level either to an immediate allow or to a TrustUpdateConfirmation the caller
 * must present.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Identity.Core;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace DorvoZa.Identity.Identity;

/// <summary>
/// Stored in the file as the member name via ToString. An entry without trust_level counts as Free.
/// </summary>
public enum TrustLevel
{
    Free,
    BasicConfirmation,
    StrongConfirmation
}

/// <summary>
/// Carries what a caller needs to ask the user about an update. The two non-Free levels differ only
/// in Message.
/// </summary>
public class TrustUpdateConfirmation
{
    public string AppName { get; set; } = null!;
    public string? PreviousHash { get; set; }
    public string NewHash { get; set; } = null!;
    public TrustLevel TrustLevel { get; set; }
    /// <summary>
    /// StrongConfirmation shows both hashes. Any other level shows only the new hash, so
    /// PreviousHash is ignored there.
    /// </summary>
    public string Message =>
        TrustLevel == TrustLevel.StrongConfirmation
            ? $"This app ('{AppName}') is requesting to update another app. This is a protected operation.\n\n" +
              $"Previous hash: {PreviousHash}\n" +
              $"New hash: {NewHash}\n\n" +
              $"Do you trust this update?"
            : $"This app ('{AppName}') is requesting to update another app.\n\n" +
              $"New hash: {NewHash}\n\n" +
              $"Do you trust this update?";
}

public static class AccessManager
{
    /// <summary>
    /// Appends without checking for an existing name, so calling it twice leaves two entries named
    /// appName. The new entry has no trust_level, which HandleUpdateRequestAsync reads as Free.
    /// </summary>
    public static async Task AddAppAsync(string trustEdgePath, string appName)
    {
        var json = await File.ReadAllTextAsync(trustEdgePath);
        var config = JsonNode.Parse(json);
        // Existing nodes are copied into the list as they are, so their extra properties such as
        // hash or trust_level survive the rewrite.
        var objects = new System.Collections.Generic.List<dynamic>(config!["managed_objects"]!.AsArray());
        objects.Add(new
        {
            name = appName,
            type = "Application",
            has_binary = true
        });
        var newConfig = new { managed_objects = objects };
        var newJson = JsonSerializer.Serialize(newConfig, new JsonSerializerOptions
        {
            WriteIndented = true
        });
        await File.WriteAllTextAsync(trustEdgePath, newJson);
    }

    /// <summary>
    /// Ensures an application is present in the Trust Edge managed_objects list.
    /// If the app already exists, this is a no-op.
    /// </summary>
    public static async Task EnsureAppRegisteredAsync(string trustEdgePath, string appName)
    {
        var json = await File.ReadAllTextAsync(trustEdgePath);
        var config = JsonNode.Parse(json);
        var objects = new System.Collections.Generic.List<dynamic>(config!["managed_objects"]!.AsArray());
        // Null entries and entries lacking name never match. Names are compared with exact,
        // case-sensitive string equality.
        bool exists = objects.Any(o => (string?)o?["name"] == appName);
        if (exists)
        {
            return;
        }

        objects.Add(new
        {
            name = appName,
            type = "Application",
            has_binary = true
        });
        var newConfig = new { managed_objects = objects };
        var newJson = JsonSerializer.Serialize(newConfig, new JsonSerializerOptions
        {
            WriteIndented = true
        });
        await File.WriteAllTextAsync(trustEdgePath, newJson);
    }

    public static async Task RemoveAppAsync(string trustEdgePath, string appName)
    {
        var json = await File.ReadAllTextAsync(trustEdgePath);
        var config = JsonNode.Parse(json);
        var objects = new System.Collections.Generic.List<dynamic>(config!["managed_objects"]!.AsArray());
        // Removes every entry with that name, including duplicates. If none match, the file is
        // still rewritten with the same entries.
        objects.RemoveAll(o => (string?)o?["name"] == appName);
        var newConfig = new { managed_objects = objects };
        var newJson = JsonSerializer.Serialize(newConfig, new JsonSerializerOptions
        {
            WriteIndented = true
        });
        await File.WriteAllTextAsync(trustEdgePath, newJson);
    }

    public static async Task SetTrustAsync(string trustEdgePath, string appName, TrustLevel level)
    {
        var json = await File.ReadAllTextAsync(trustEdgePath);
        var config = JsonNode.Parse(json);
        var objects = new System.Collections.Generic.List<dynamic>(config!["managed_objects"]!.AsArray());
        // Every matching entry is replaced, not patched. The new object holds only name, type,
        // has_binary and trust_level, so fields such as hash are dropped. No entry is added when
        // the name is absent.
        for (int i = 0; i < objects.Count; i++)
        {
            if ((string?)objects[i]?["name"] == appName)
            {
                objects[i] = new
                {
                    name = appName,
                    type = "Application",
                    has_binary = true,
                    trust_level = level.ToString()
                };
            }
        }

        var newConfig = new { managed_objects = objects };
        var newJson = JsonSerializer.Serialize(newConfig, new JsonSerializerOptions
        {
            WriteIndented = true
        });
        await File.WriteAllTextAsync(trustEdgePath, newJson);
    }

    /// <summary>
    /// Returns (true, null) only for a registered target whose level is Free or unset. An unknown
    /// target or an unparseable level gives (false, confirmation at Free). The confirmation levels
    /// give (false, confirmation) for the caller to act on.
    /// </summary>
    public static async Task<(bool allow, TrustUpdateConfirmation? confirmation)> HandleUpdateRequestAsync(string trustEdgePath, string updatingApp, string targetApp, string newHash)
    {
        var json = await File.ReadAllTextAsync(trustEdgePath);
        var config = JsonNode.Parse(json);
        var obj = new System.Collections.Generic.List<dynamic>(config!["managed_objects"]!.AsArray()).FirstOrDefault((dynamic o) => (string?)o?["name"] == targetApp);
        if (obj is null)
        {
            return (false, new TrustUpdateConfirmation
            {
                AppName = targetApp,
                PreviousHash = null,
                NewHash = newHash,
                TrustLevel = TrustLevel.Free
            });
        }

        string? trustLevelRaw = (string?)obj["trust_level"];
        // A value that is not a TrustLevel name, e.g. "High", is refused rather than treated as
        // Free. The parsed value is discarded here, and Parse below repeats the work.
        if (trustLevelRaw is not null && !Enum.TryParse<TrustLevel>(trustLevelRaw, out TrustLevel _))
        {
            return (false, new TrustUpdateConfirmation
            {
                AppName = targetApp,
                PreviousHash = null,
                NewHash = newHash,
                TrustLevel = TrustLevel.Free
            });
        }

        // Cannot throw here, since the string already passed TryParse.
        var trustLevel = trustLevelRaw is not null ? Enum.Parse<TrustLevel>(trustLevelRaw) : TrustLevel.Free;

        string? previousHash = null;
        // Reads the file a second time to find the target's stored hash. Any read or parse failure
        // here returns (false, null) with nothing to show, while failures in the first read above
        // propagate to the caller.
        try
        {
            var previousBinaryJson = await File.ReadAllTextAsync(trustEdgePath);
            var previousConfig = JsonNode.Parse(previousBinaryJson);
            var prevBin = new System.Collections.Generic.List<dynamic>(previousConfig!["managed_objects"]!.AsArray()).FirstOrDefault((dynamic o) => (string?)o?["name"] == targetApp);
            if (prevBin is not null)
            {
                // A missing hash leaves previousHash null, which the StrongConfirmation message
                // prints as empty.
                previousHash = prevBin["hash"]?.ToString();
            }
        }
        catch
        {
            return (false, null);
        }

        // Free allows the update without a prompt, so the hash looked up above is not used on this
        // path.
        if (trustLevel == TrustLevel.Free)
        {
            return (true, null);
        }

        // Example: trust_level "StrongConfirmation", stored hash "a1", newHash "b2" gives (false,
        // confirmation) whose Message lists both hashes.
        var confirmation = new TrustUpdateConfirmation
        {
            AppName = targetApp,
            PreviousHash = previousHash,
            NewHash = newHash,
            TrustLevel = trustLevel
        };
        return (false, confirmation);
    }
}
