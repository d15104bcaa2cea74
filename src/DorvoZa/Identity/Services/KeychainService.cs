/*
 * Persists one StoredAccount as JSON in the macOS keychain by running /usr/bin/security as a child
 * process. Load reads the item's secret and deserializes it, Save replaces it by deleting and then
 * adding, and Delete removes it. All three use the same account and service names from
 * IdentityConstants. On other platforms Load returns null, Delete does nothing and Save throws.
 */
using System.Diagnostics;
using System.Text.Json;
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Keychain access via /usr/bin/security. macOS shows a native password dialog
/// when granting access.
/// Stores a single JSON blob per keychain service.
/// </summary>
public sealed class KeychainService
{
    public StoredAccount? Load()
    {
        if (!OperatingSystem.IsMacOS()) return null;
        try
        {
            var psi = new ProcessStartInfo("/usr/bin/security");
            psi.ArgumentList.Add("find-generic-password");
            psi.ArgumentList.Add("-a");
            psi.ArgumentList.Add(IdentityConstants.KeychainAccount);
            psi.ArgumentList.Add("-s");
            psi.ArgumentList.Add(IdentityConstants.KeychainServiceName);
            // -w makes security print only the stored secret, which here is the whole JSON blob.
            psi.ArgumentList.Add("-w");
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using var proc = Process.Start(psi)!;
            var output = proc.StandardOutput.ReadToEnd();
            // If the process is still running after four seconds, reading ExitCode throws
            // InvalidOperationException, which the catch turns into null.
            proc.WaitForExit(4000);
            // A missing item makes security exit non-zero, so having no saved account yields null
            // rather than an error.
            if (proc.ExitCode != 0) return null;
            var json = output.Trim();
            if (json.Length == 0) return null;
            // Malformed JSON throws and is caught as null.
            return JsonSerializer.Deserialize<StoredAccount>(json);
        }
        catch { return null; }
    }

    public void Save(StoredAccount account)
    {
        if (!OperatingSystem.IsMacOS()) throw new PlatformNotSupportedException("The keychain is macOS-only.");
        // Delete runs first so the add below creates the item anew.
        Delete();
        string json = JsonSerializer.Serialize(account);
        var psi = new ProcessStartInfo("/usr/bin/security");
        psi.RedirectStandardInput = true;
        // -i reads commands from standard input, so the JSON secret goes through the pipe instead
        // of the process argument list.
        psi.ArgumentList.Add("-i");
        using var proc = Process.Start(psi)!;
        proc.StandardInput.Write($"add-generic-password -s {IdentityConstants.KeychainServiceName} -a {IdentityConstants.KeychainAccount} -T /usr/bin/security -U -w {HttpiConfig.ShellQuote(json)}\n");
        proc.StandardInput.Close();
        proc.WaitForExit(4000);
    }

    public void Delete()
    {
        if (!OperatingSystem.IsMacOS()) return;
        try
        {
            var psi = new ProcessStartInfo("/usr/bin/security");
            psi.ArgumentList.Add("delete-generic-password");
            psi.ArgumentList.Add("-a");
            psi.ArgumentList.Add(IdentityConstants.KeychainAccount);
            psi.ArgumentList.Add("-s");
            psi.ArgumentList.Add(IdentityConstants.KeychainServiceName);
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using var proc = Process.Start(psi)!;
            proc.WaitForExit(4000);
        }
        catch { }
    }
}
