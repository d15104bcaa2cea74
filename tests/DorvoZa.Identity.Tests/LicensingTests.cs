using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.App.Services.Identity;
using DorvoZa.Gates;
using DorvoZa.Identity.Config;
using DorvoZa.Identity.Exceptions;
using DorvoZa.Identity.Helpers;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Services;
using KeyValidationKit;
using KeyValidationKit.Server;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The licensing pieces through their public calls. No licence key, file or signature of the issuer
/// exists here, so every licence check shows its refusal; signatures in these tests come from keys the tests
/// make, which the code does not trust. The validation server is played on 127.0.0.1 by a listener that
/// refuses every request.
/// </summary>
public class LicensingTests : IClassFixture<LicensingTests.LicensingFixture>
{
    /// <summary>A fresh DorvoZa data folder and a validation server that refuses everything.</summary>
    public sealed class LicensingFixture : IDisposable
    {
        internal LocalHttpServer Server { get; } = new((ctx, _) => LocalHttpServer.Reply(ctx, 403));
        public string DataDir { get; } = Directory.CreateTempSubdirectory("dorvoza-licensing-").FullName;

        public LicensingFixture()
        {
            Environment.SetEnvironmentVariable("DORVOZA_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("KVK_VALIDATION_SERVER", Server.Url.TrimEnd('/'));
            Environment.SetEnvironmentVariable("KVK_PRODUCTION", "false");
            Environment.SetEnvironmentVariable("KVK_SECRETS_PASSWORD", "test-secrets-password");
        }

        public void Dispose()
        {
            Server.Dispose();
            Environment.SetEnvironmentVariable("DORVOZA_DATA_DIR", null);
            Directory.Delete(DataDir, true);
        }
    }

    readonly LicensingFixture _fixture;
    public LicensingTests(LicensingFixture fixture) => _fixture = fixture;

    // ---- LicenseService: signed licence file with device binding ----

    static string LicenseJson(string status, DateTime? trialEnd, string deviceHash, Func<string, string> sign, bool tamper = false)
    {
        var activatedAt = new DateTime(2025, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        var signature = sign($"user@example.test|{status}|{activatedAt:O}|{deviceHash}");
        return JsonSerializer.Serialize(new
        {
            email = tamper ? "other@example.test" : "user@example.test",
            name = "Test User",
            status,
            activatedAt,
            trialExpirationDate = trialEnd,
            maxDevices = 2,
            allowedTuners = new[] { 1, 2 },
            deviceHash,
            licenseSignature = signature,
        });
    }

    static Func<string, string> SignerWithOwnKey()
    {
        var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        return message => Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(message), HashAlgorithmName.SHA256));
    }

    [Fact]
    public async Task License_service_finds_no_licence_when_there_is_no_file()
    {
        File.Delete(ConfigManager.GetLicenseFilePath()!);
        var service = new LicenseService();
        Assert.Null(await service.LoadLicenseAsync());
        Assert.Null(await service.GetLicenseInfoAsync());
    }

    [Fact]
    public async Task License_service_refuses_every_licence_file_it_cannot_verify()
    {
        var sign = SignerWithOwnKey();
        var thisDevice = DeviceHash.Generate();
        var files = new Dictionary<string, string>
        {
            ["active, this device, signed by a key that is not the issuer's"] = LicenseJson("Active", null, thisDevice, sign),
            ["trial running, unbound, signed by a key that is not the issuer's"] = LicenseJson("Trial", DateTime.UtcNow.AddDays(10), "", sign),
            ["tampered after signing"] = LicenseJson("Active", null, thisDevice, sign, tamper: true),
            ["trial expired"] = LicenseJson("Trial", DateTime.UtcNow.AddDays(-1), thisDevice, sign),
            ["bound to another device"] = LicenseJson("Active", null, "0000" + thisDevice[4..], sign),
            ["unsigned"] = LicenseJson("Active", null, thisDevice, _ => ""),
            ["not JSON"] = "{ this is not a licence",
        };
        var path = ConfigManager.GetLicenseFilePath()!;
        foreach (var (what, json) in files)
        {
            await File.WriteAllTextAsync(path, json);
            Assert.True(await new LicenseService().GetLicenseInfoAsync() is null, what);
        }
        File.Delete(path);
    }

    // ---- SecureLicenseStore (the NTFS rules are Windows-only; here the plain file store underneath) ----

    [Fact]
    public void Secure_store_saves_loads_and_clears_the_session()
    {
        var store = new SecureLicenseStore();
        var session = new AuthSession("sub-1", "org-1", ["licence:read"], "at", "it", DateTimeOffset.UtcNow.AddHours(1));
        store.Save(session);
        Assert.StartsWith(_fixture.DataDir, FileLicenseStore.LicenseFilePath);

        var loaded = store.Load();
        Assert.NotNull(loaded);
        Assert.Equal(("sub-1", "org-1", "at", session.ExpiresAt), (loaded.Sub, loaded.OrgId, loaded.AccessToken, loaded.ExpiresAt));
        Assert.Equal(["licence:read"], loaded.Permissions);

        store.Clear();
        Assert.False(File.Exists(FileLicenseStore.LicenseFilePath));
        Assert.Null(store.Load());
    }

    [Fact]
    public void Secure_store_loads_nothing_from_a_damaged_file()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FileLicenseStore.LicenseFilePath)!);
        File.WriteAllText(FileLicenseStore.LicenseFilePath, "not a session");
        var store = new SecureLicenseStore();
        Assert.Null(store.Load());
        store.Clear();
    }

    // ---- LicenseGates / SignedLicenseManager: admin unlock codes ----

    static string Code(object payload, Func<byte[], byte[]> sign)
    {
        var bytes = JsonSerializer.SerializeToUtf8Bytes(payload);
        return Convert.ToBase64String(bytes) + "." + Convert.ToBase64String(sign(bytes));
    }

    [Fact]
    public void Gates_refuse_an_admin_code_signed_by_a_key_outside_the_keyring()
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var code = Code(new { username = "admin", laptopHash = "", isTrial = false }, b => key.SignData(b, HashAlgorithmName.SHA256));
        var log = new List<string>();
        var gates = LicenseGates.AdminUnlockEngine;

        gates.Load(log.Add);
        Assert.False(gates.ActivateFromCode(code, log.Add));
        Assert.False(gates.HadParseError);
        gates.Reset(log.Add);
        Assert.Empty(log);
    }

    [Fact]
    public void Signed_licence_manager_refuses_malformed_codes_and_reports_the_parse_error()
    {
        var manager = new SignedLicenseManager(LicenseGates.AdminUnlockEngine);
        var log = new List<string>();
        foreach (var code in new[] { "", "no-dot-here", "!!!.???", Convert.ToBase64String("[1,2]"u8.ToArray()) + ".AAAA" })
        {
            Assert.False(manager.ActivateFromCode(code, log.Add));
            Assert.True(manager.HadParseError, code);
        }
        Assert.Empty(log);
    }

    // ---- KeyValidationKit ----

    [Fact]
    public async Task Key_validation_kit_reaches_the_validation_server_and_is_refused()
    {
        // The first call starts the kit: it asks the validation server for its discovery document.
        var key = await AuthenticationExtensions.PublicKeyAsync();
        Assert.Equal("9bbc4d44-c7e1-489f-a646-687942f66f41", key!.KeyId);
        bool Asked() => _fixture.Server.Requests.Exists(r => r.Path == "/.well-known/openid-configuration");
        for (var i = 0; i < 50 && !Asked(); i++) await Task.Delay(100);
        Assert.True(Asked());

        // Refused there, the kit has no session to deactivate.
        await Assert.ThrowsAsync<NullReferenceException>(async () => await AuthenticationExtensions.DeactivateAsync());
    }

    [Fact]
    public async Task Key_validation_kit_reads_its_licence_and_credit_answers()
    {
        var config = JsonDocument.Parse(await KeyValidationKit.AuthenticationService.GetConfigAsync()).RootElement;
        Assert.Equal(5, config.GetProperty("License").GetProperty("Limits").GetProperty("Activations").GetInt32());

        var (pem, keyId) = await KeyValidationKit.AuthenticationService.PublicKeyAsync();
        Assert.Equal(Guid.Parse("9bbc4d44-c7e1-489f-a646-687942f66f41"), keyId);
        Assert.Contains("PUBLIC KEY", pem);

        var auth = await KeyValidationKit.AuthenticationService.AuthenticateAsync(new ActivationRequest());
        Assert.Equal((Guid.Parse("eae785e1-f917-488d-ad5b-5970e4e214f1"), true), (auth!.KeyId, auth.IsEncrypted));

        var activation = await KeyValidationKit.AuthenticationService.ActivateAsync(new ActivationRequest());
        Assert.Equal((true, "Subscription", 2, 1), (activation!.Success, activation.KeyType, activation.MaxActivations, activation.CurrentActivations));

        var status = await KeyValidationKit.AuthenticationService.StatusAsync(new ActivationRequest());
        Assert.Equal((true, 4, 5, false), (status!.IsValid, status.ActiveActivations, status.MaxActivations, status.IsRevoked));

        var credits = await KeyValidationKit.AuthenticationService.AddCreditsAsync(new AddCreditRequest());
        Assert.Equal((true, 550), (credits!.Success, credits.NewBalance));

        var balance = await KeyValidationKit.AuthenticationService.GetCreditBalanceAsync();
        Assert.Equal((475, 500, 25), (balance!.CurrentCreditBalance, balance.TotalCreditBalanceAddedAllTime, balance.TotalCreditBalanceSpentAllTime));
    }

    [Fact]
    public void Server_public_key_is_imported_into_the_secrets_manager_and_bad_keys_are_rejected()
    {
        using var rsa = RSA.Create(3072);
        var secrets = new SecretsManager.SecretsManager();
        CryptographyExtensions.ExportPublicKey(secrets, "key-1", Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()));

        Assert.Throws<FormatException>(() => CryptographyExtensions.ExportPublicKey(secrets, "key-2", "not base64!"));
        Assert.ThrowsAny<CryptographicException>(() => CryptographyExtensions.ExportPublicKey(secrets, "key-3", Convert.ToBase64String(new byte[64])));
    }

    // ---- Exceptions ----

    [Fact]
    public void Failed_registration_message_lists_every_identity_error()
    {
        var result = Microsoft.AspNetCore.Identity.IdentityResult.Failed(
            new Microsoft.AspNetCore.Identity.IdentityError { Description = "A" },
            new Microsoft.AspNetCore.Identity.IdentityError { Description = "B" });
        Assert.Equal("Register failed \nA\nB", new FailedToRegisterUserException("Register failed", result).Message);
    }
}
