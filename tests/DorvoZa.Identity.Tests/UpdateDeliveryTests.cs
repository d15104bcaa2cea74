#nullable disable
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Update;
using NetSparkleUpdater.Enums;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// Signed update and model delivery (DorvoZa.Update). Every key here is made by the test; the
/// shipped trust carries none.
/// </summary>
public class UpdateDeliveryTests
{
    // ---- helpers: a test signing key, a trust document for it, model manifests ----

    sealed class Signer
    {
        readonly Ed25519PrivateKeyParameters key = new(new Org.BouncyCastle.Security.SecureRandom());
        internal byte[] Spki => [.. Convert.FromHexString("302a300506032b6570032100"), .. key.GeneratePublicKey().GetEncoded()];
        internal string Sign(byte[] data)
        {
            var signer = new Ed25519Signer();
            signer.Init(true, key);
            signer.BlockUpdate(data, 0, data.Length);
            return Convert.ToBase64String(signer.GenerateSignature());
        }
        internal UpdateTrust Trust(string keyId = "test-key") => UpdateTrust.Load(new MemoryStream(Encoding.UTF8.GetBytes(
            $$"""{"keyId":"{{keyId}}","channel":"stable","spki":"{{Convert.ToBase64String(Spki)}}","gitHubReleases":false,"allowUnsigned":false,"policyRoot":null}""")));
    }

    static string Hex(string seed) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(seed)));
    static string Name(char digit) => new string(digit, 32) + ".dat";

    static JsonObject ModelManifest(Action<JsonObject> change = null)
    {
        var files = new[] { new ModelFile(Name('1'), 1000, Hex("a")), new ModelFile(Name('2'), 2000, Hex("b")) };
        var manifest = new JsonObject
        {
            ["schemaVersion"] = 1,
            ["id"] = ModelSet.Identity(files),
            ["compatibilityId"] = "engine-compat-1",
            ["engineContractVersion"] = DorvoZa.Engine.EngineContract.CurrentVersion,
            ["archiveBytes"] = 4096,
            ["archiveSha256"] = Hex("archive"),
            ["files"] = new JsonArray(files.Select(file => (JsonNode)new JsonObject { ["name"] = file.Name, ["bytes"] = file.Bytes, ["sha256"] = file.Sha256 }).ToArray()),
            ["notice"] = new JsonObject { ["name"] = Name('0'), ["bytes"] = 10, ["sha256"] = Hex("notice") },
        };
        change?.Invoke(manifest);
        return manifest;
    }

    static ModelSet Load(JsonObject manifest) => ModelSet.Load(new MemoryStream(Encoding.UTF8.GetBytes(manifest.ToJsonString())));

    static (byte[] Bytes, string Signature) ReleaseIndex(Signer signer, string version = "2.1.0", Action<JsonObject> change = null)
    {
        var models = ModelManifest();
        var index = new JsonObject
        {
            ["schema"] = "dorvoza-release-index-v1",
            ["purpose"] = "dorvoza-model-release",
            ["platform"] = "windows",
            ["channel"] = "stable",
            ["keyId"] = "test-key",
            ["version"] = version,
            ["packageSignature"] = signer.Sign(Convert.FromHexString(models["archiveSha256"]!.GetValue<string>())),
            ["models"] = models,
        };
        change?.Invoke(index);
        var bytes = Encoding.UTF8.GetBytes(index.ToJsonString());
        return (bytes, signer.Sign(bytes));
    }

    sealed class Responder(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        internal readonly List<HttpRequestMessage> Requests = new();
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Requests.Add(request);
            var response = answer(request);
            response.RequestMessage = request;
            return Task.FromResult(response);
        }
    }

    sealed class ManualClock : TimeProvider
    {
        internal long Ticks;
        public override long GetTimestamp() => Ticks;
        public override long TimestampFrequency => TimeSpan.TicksPerSecond;
        internal void Advance(TimeSpan by) => Ticks += by.Ticks;
    }

    // ---- model manifest (ModelSet.Load) ----

    [Fact]
    public void Model_manifest_loads_with_identity_sizes_and_notice()
    {
        var set = Load(ModelManifest());
        Assert.Equal(2, set.Files.Count);
        Assert.Equal(3010, set.ExpandedBytes);
        Assert.Equal(4096, set.ArchiveBytes);
        Assert.Equal(Name('0'), set.Notice.Name);
    }

    [Fact]
    public void Model_manifest_rules_refuse_bad_documents()
    {
        // An extra field, another engine contract, an id that is not the files' digest, a name out of
        // byte order, a notice sorting after the files, a model over 2 GiB, an empty archive.
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => m["extra"] = 1)));
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => m["engineContractVersion"] = 2)));
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => m["id"] = Hex("other"))));
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => ((JsonArray)m["files"]).Add(new JsonObject { ["name"] = Name('1').Replace("1111", "0111"), ["bytes"] = 1, ["sha256"] = Hex("c") }))));
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => m["notice"]!["name"] = Name('9'))));
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => m["files"]![0]!["sha256"] = "XYZ")));
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m => m["archiveBytes"] = 0)));
        var big = new[] { new ModelFile(Name('1'), ModelSet.MaximumModel + 1, Hex("a")) };
        Assert.Throws<InvalidDataException>(() => Load(ModelManifest(m =>
        {
            m["files"] = new JsonArray(new JsonObject { ["name"] = big[0].Name, ["bytes"] = big[0].Bytes, ["sha256"] = big[0].Sha256 });
            m["id"] = ModelSet.Identity(big);
        })));
        Assert.Throws<InvalidDataException>(() => ModelSet.Load(new MemoryStream(new byte[(16 << 20) + 1])));
    }

    // ---- signed model release index and its committed receipt ----

    [Fact]
    public void Release_index_verifies_with_the_trust_key()
    {
        var signer = new Signer();
        var (bytes, signature) = ReleaseIndex(signer);
        var index = ModelReleaseIndex.Verify(bytes, signature, signer.Trust(), new Version(2, 1, 0));
        Assert.Equal(new Version(2, 1, 0), index.Version);
        Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(bytes)), index.Digest);
        Assert.True(index.MatchesInstalledEngine(Load(ModelManifest())));
        var archive = index.Archive();
        Assert.Equal("https://update.dorvoza.example/models/v2.1.0/models.zip", archive.Native.DownloadLink);
        Assert.Equal(4096, archive.Native.UpdateSize);
    }

    [Fact]
    public void Release_index_refuses_wrong_signatures_identities_and_versions()
    {
        var signer = new Signer();
        var (bytes, signature) = ReleaseIndex(signer);
        var tampered = (byte[])bytes.Clone();
        tampered[^2] ^= 1;
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(tampered, signature, signer.Trust(), null));
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(bytes, signature, new Signer().Trust(), null));
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(bytes, signature, signer.Trust("other-key"), null));
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(bytes, signature, signer.Trust(), new Version(2, 2, 0)));
        // The package signature must be over the archive digest the models name.
        var (wrongPackage, wrongPackageSignature) = ReleaseIndex(signer, change: index => index["packageSignature"] = signer.Sign(new byte[32]));
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(wrongPackage, wrongPackageSignature, signer.Trust(), null));
        var (extra, extraSignature) = ReleaseIndex(signer, change: index => index["note"] = "x");
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(extra, extraSignature, signer.Trust(), null));
        // The shipped trust holds no key, so nothing verifies against it.
        var shipped = UpdateTrust.Embedded();
        Assert.Empty(shipped.Spki);
        Assert.Throws<InvalidDataException>(() => ModelReleaseIndex.Verify(bytes, signature, shipped, null));
    }

    [Fact]
    public void Release_receipt_commits_and_reads_back()
    {
        var signer = new Signer();
        var root = Directory.CreateTempSubdirectory().FullName;
        Assert.Null(ModelReleaseReceipt.Read(root, signer.Trust()));
        var (bytes, signature) = ReleaseIndex(signer, "3.0.1");
        ModelReleaseReceipt.Commit(root, ModelReleaseIndex.Verify(bytes, signature + "\n", signer.Trust(), null));
        var read = ModelReleaseReceipt.Read(root, signer.Trust());
        Assert.Equal(new Version(3, 0, 1), read!.Version);
        Assert.Equal(bytes, read.Bytes);
        Assert.Single(Directory.GetFiles(root));
        // Another trust, or a receipt cut short, is refused rather than read as empty.
        Assert.Throws<InvalidDataException>(() => ModelReleaseReceipt.Read(root, new Signer().Trust()));
        File.WriteAllBytes(Path.Combine(root, "committed-model-release-v2"), new byte[88]);
        Assert.Throws<InvalidDataException>(() => ModelReleaseReceipt.Read(root, signer.Trust()));
    }

    // ---- update signature (the engine's ISignatureVerifier) ----

    [Fact]
    public void Update_signature_checks_data_streams_and_digests()
    {
        var signer = new Signer();
        var verifier = new UpdateSignature(signer.Spki);
        var data = Encoding.UTF8.GetBytes("package");
        var digest = SHA256.HashData(data);
        Assert.True(verifier.HasValidKeyInformation());
        Assert.Equal(ValidationResult.Valid, verifier.VerifySignature(signer.Sign(data), data));
        Assert.Equal(ValidationResult.Invalid, verifier.VerifySignature(signer.Sign(data), [.. data, 0]));
        Assert.Equal(ValidationResult.Invalid, verifier.VerifySignature(signer.Sign([]), []));
        using var stream = new MemoryStream(data);
        Assert.Equal(ValidationResult.Valid, verifier.Verify(signer.Sign(digest), stream));
        stream.Position = 1;
        Assert.Equal(ValidationResult.Invalid, verifier.Verify(signer.Sign(digest), stream));
        Assert.Equal(ValidationResult.Valid, verifier.VerifySignatureOfString(signer.Sign(digest), Convert.ToHexStringLower(digest)));
        Assert.Equal(ValidationResult.Invalid, verifier.VerifySignatureOfString(signer.Sign(digest), Convert.ToHexString(digest)));
        // A signature in a non-canonical spelling, and a relaxed security mode, are refused.
        Assert.Equal(ValidationResult.Invalid, verifier.VerifySignature(signer.Sign(data).TrimEnd('='), data));
        Assert.Throws<InvalidOperationException>(() => verifier.SecurityMode = SecurityMode.Strict);
        Assert.False(new UpdateSignature(null).HasValidKeyInformation());
    }

    // ---- update feed through the engine (NetSparkleUpdater stand-in) ----

    static (UpdateMetadata Metadata, Responder Network) Feed(Signer signer, string version, long expiresIn = 3600, Func<byte[], string> sign = null, string newer = null)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var release = new JsonObject
        {
            ["version"] = version, ["url"] = $"https://update.dorvoza.example/v{version}/update.zip", ["signature"] = signer.Sign([1]),
            ["size"] = 1234, ["releaseId"] = "rel-" + version, ["sha256"] = Hex("pkg"), ["nativeEnvelopeSha256"] = Hex("env"),
            ["compatibilityId"] = "engine-compat-1", ["expandedBytes"] = 5000, ["minimumWindowsBuild"] = 19041,
            ["sourceUrl"] = "https://github.com/example-owner/DorvoZa", ["archiveUrl"] = "https://update.dorvoza.example/update.zip",
            ["nodeSha256"] = Hex("node"), ["appSha256"] = Hex("app"), ["dkmsSha256"] = Hex("dkms"),
        };
        var releases = new JsonArray(release);
        if (newer != null) // a newer release that needs build 22631
        {
            var next = release.DeepClone();
            next["version"] = newer;
            next["minimumWindowsBuild"] = 22631;
            releases.Add(next);
        }
        var feed = Encoding.UTF8.GetBytes(new JsonObject
        {
            ["schema"] = "dorvoza-update-feed-v1", ["keyId"] = "test-key", ["sequence"] = 7, ["issuedAt"] = now - 60,
            ["expiresAt"] = now + expiresIn, ["releases"] = releases,
        }.ToJsonString());
        var network = new Responder(request => request.RequestUri == UpdateTrust.Entry
            ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(feed) }
            : request.RequestUri!.AbsoluteUri == UpdateTrust.Entry.AbsoluteUri + ".signature"
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent((sign ?? signer.Sign)(feed) + "\n") }
                : new HttpResponseMessage(HttpStatusCode.NotFound));
        return (new UpdateMetadata(new HttpClient(network)), network);
    }

    static readonly string InstalledImage = typeof(UpdateWorker).Assembly.Location; // file version 1.0.0.0

    [Fact]
    public async Task Update_check_finds_the_newer_signed_release()
    {
        var signer = new Signer();
        var trust = signer.Trust();
        var (metadata, network) = Feed(signer, "1.2.0");
        var release = await trust.GetLatestAsync(InstalledImage, CancellationToken.None, metadata, () => 22631);
        Assert.Equal(new Version(1, 2, 0), release!.Version);
        Assert.Equal("rel-1.2.0", release.ReleaseId);
        Assert.Equal(Hex("dkms"), release.DkmsSha256);
        Assert.True(trust.ManifestServes(release, CancellationToken.None));
        Assert.Equal(2, network.Requests.Count);
    }

    [Fact]
    public async Task Update_check_rules_signature_version_freshness_and_build()
    {
        var signer = new Signer();
        // Not newer than the installed 1.0.0.0: no release.
        Assert.Null(await signer.Trust().GetLatestAsync(InstalledImage, CancellationToken.None, Feed(signer, "1.0.0.0").Metadata, () => 22631));
        // Signed by another key, expired, or needing a newer Windows build: refused.
        await Assert.ThrowsAsync<InvalidDataException>(() => signer.Trust().GetLatestAsync(InstalledImage, CancellationToken.None, Feed(signer, "1.2.0", sign: new Signer().Sign).Metadata, () => 22631));
        await Assert.ThrowsAsync<InvalidDataException>(() => signer.Trust().GetLatestAsync(InstalledImage, CancellationToken.None, Feed(signer, "1.2.0", expiresIn: -1).Metadata, () => 22631));
        var hourAgo = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
        Assert.Throws<InvalidDataException>(() => new VerifiedUpdateFeed(1, hourAgo - 60, hourAgo, "", new NetSparkleUpdater.AppCast(), [],
            [new ReleaseChanges(new Version(1, 2))]).Revalidate(DateTimeOffset.UtcNow, 22631));   // expired with a change list too
        await Assert.ThrowsAsync<InvalidDataException>(() => signer.Trust().GetLatestAsync(InstalledImage, CancellationToken.None, Feed(signer, "1.2.0").Metadata, () => 17763));
        // Beside a release the build can run, one needing a newer build is only left out.
        Assert.Equal(new Version(1, 2, 0), (await signer.Trust().GetLatestAsync(InstalledImage, CancellationToken.None, Feed(signer, "1.2.0", newer: "1.3.0").Metadata, () => 19041))!.Version);
        // The shipped trust holds no key: a feed signed by anyone is refused.
        await Assert.ThrowsAsync<InvalidDataException>(() => UpdateTrust.Embedded().GetLatestAsync(InstalledImage, CancellationToken.None, Feed(signer, "1.2.0").Metadata, () => 22631));
        // An unreachable feed is reported as a network failure.
        var offline = new UpdateMetadata(new HttpClient(new Responder(_ => new HttpResponseMessage(HttpStatusCode.ServiceUnavailable))));
        await Assert.ThrowsAsync<HttpRequestException>(() => signer.Trust().GetLatestAsync(InstalledImage, CancellationToken.None, offline, () => 22631));
    }

    // ---- update worker commands over the parent channel ----

    static async Task<byte[]> Reply(ushort command, byte[] body)
    {
        var sink = new MemoryStream();
        using var worker = new UpdateWorker();
        using var channel = new IdentityChannel(sink, CancellationToken.None);
        await worker.Handle(command, body, channel, CancellationToken.None);
        var frame = sink.ToArray();
        Assert.Equal(UpdateWorker.Reply, BitConverter.ToUInt16(frame, 0));
        return frame[6..];
    }

    [Fact]
    public async Task Update_worker_replies_to_commands()
    {
        // A body of the wrong size is an integrity failure for Download and unavailable for Check;
        // the check itself needs the Windows installation (unavailable here).
        Assert.Equal(ReplyCode.Integrity, (await Reply(UpdateWorker.DownloadCommand, []))[0]);
        Assert.Equal(ReplyCode.Unavailable, (await Reply(UpdateWorker.CheckCommand, [1]))[0]);
        Assert.Equal(ReplyCode.Unavailable, (await Reply(UpdateWorker.CheckCommand, []))[0]);
        // Download before a check: no signed release.
        Assert.Equal(ReplyCode.NoRelease, (await Reply(UpdateWorker.DownloadCommand, new byte[33]))[0]);
        Assert.True(UpdateWorker.IsCommand(25) && !UpdateWorker.IsCommand(26) && ModelWorker.IsCommand(34) && !ModelWorker.IsCommand(29));
    }

    // ---- route registry, online route policy and its cache, per-key route ranking ----

    static UpdateRelease Release(string version, string source, string archive) =>
        new(new NetSparkleUpdater.AppCastItem { Version = version, DownloadLink = archive }, "r", Hex("p"), "", "c", 1, 1)
            { SourceUrl = source, ArchiveUrl = archive };

    [Fact]
    public void Route_registry_loads_and_resolves_archive_addresses()
    {
        Assert.Equal(DownloadRoutes.MaximumCandidates, DownloadRoutes.Registry.Count);
        var archive = DownloadRoutes.Archive(Release("1.2.3", "https://github.com/example-owner/DorvoZa", "https://update.dorvoza.example/update.zip"));
        Assert.Equal("https://github.com/example-owner/DorvoZa/releases/download/v1.2.3/update.zip", archive!.AbsoluteUri);
        Assert.Null(DownloadRoutes.Archive(Release("1.2.3", "http://github.com/x", "https://elsewhere.example/update.zip")));
        var source = DownloadRoutes.Registry.Single(route => route.Id == "source");
        Assert.Equal(archive, DownloadRoutes.Resolve(source, archive, archive));
        Assert.Equal("first-party", DownloadRoutes.ArchiveRoute(archive, archive, archive)!.Id);
        Assert.Null(DownloadRoutes.ArchiveRoute(new Uri("https://other.example/update.zip"), archive, archive));
        // A GitHub release's hop at its first-party address maps to the first-party route.
        var firstParty = new Uri("https://update.dorvoza.example/v1.2.3/update.zip");
        Assert.Equal("first-party", DownloadRoutes.ArchiveRoute(firstParty, archive, firstParty)!.Id);
        foreach (var id in new[] { "github-release", "github-asset" })
            Assert.Equal(archive, DownloadRoutes.Resolve(DownloadRoutes.Registry.Single(route => route.Id == id), archive, archive));
        // A first-party release binds every policy route that resolves against its archive.
        var first = Release("1.2.3", "https://update.dorvoza.example/", "https://update.dorvoza.example/v1.2.3/update.zip")
            with { NodeSha256 = Hex("node"), AppSha256 = Hex("app"), DkmsSha256 = Hex("dkms") };
        var parts = new[] { "node", "app", "dkms" }.Select(role => new PackagePart(role, [role + ".zip"],
            new Uri($"https://update.dorvoza.example/v1.2.3/{role}.zip"), 100, Hex(role))).ToArray();
        var bound = DownloadRoutePolicy.Parse(Policy()).Bind(first, new PackageParts(Hex("node"), Hex("app"), Hex("dkms"), parts), parts[0]);
        Assert.Equal(["first-party", "github-release", "raw-part"], bound!.Routes.Select(route => route.Id));
    }

    static byte[] Policy(Action<JsonObject> change = null)
    {
        var policy = new JsonObject
        {
            ["schema"] = "dorvoza-download-routes-v2",
            ["revision"] = 2,
            ["contract"] = DownloadRoutes.Contract,
            ["routes"] = new JsonArray(
                new JsonObject { ["id"] = "first-party", ["family"] = "first-party", ["template"] = "{first-party}", ["priority"] = 10 },
                new JsonObject { ["id"] = "github-release", ["family"] = "github", ["template"] = "{repository}{tag}{asset}", ["priority"] = 20 },
                new JsonObject { ["id"] = "raw-part", ["family"] = "raw-part", ["template"] = "{source}", ["priority"] = 30 }),
            ["sources"] = new JsonObject { ["firstParty"] = null, ["github"] = null },
            ["artifacts"] = new JsonArray(new[] { "node", "app", "dkms" }.Select(role => (JsonNode)new JsonObject
            {
                ["arch"] = "x64", ["role"] = role, ["path"] = role + ".zip", ["size"] = 100,
                ["sha256"] = Hex(role), ["source"] = $"https://update.dorvoza.example/v1.2.3/{role}.zip",
            }).ToArray()),
        };
        change?.Invoke(policy);
        return Encoding.UTF8.GetBytes(policy.ToJsonString());
    }

    [Fact]
    public void Route_policy_parses_and_refuses_bad_documents()
    {
        var bytes = Policy();
        var policy = DownloadRoutePolicy.Parse(bytes);
        Assert.Equal(2, policy.Revision);
        Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(bytes)), policy.Digest);
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => p["revision"] = 3)));
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => p["routes"]![1]!["priority"] = 30)));
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => p["routes"]![1]!["family"] = "first-party")));
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => p["artifacts"]![0]!["arch"] = "arm64")));
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => ((JsonArray)p["artifacts"]).RemoveAt(2))));
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => p["artifacts"]![0]!["source"] = "http://update.dorvoza.example/node.zip")));
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(Policy(p => p["extra"] = 1)));
        // A first-party source rebinds first-party artifacts; an artifact on any other host is refused.
        var rebound = Policy(p => { p["sources"]!["firstParty"] = "https://cdn.dorvoza.example/parts/"; p["artifacts"]![2]!["source"] = "https://other.example/dkms.zip"; });
        Assert.Throws<InvalidDataException>(() => DownloadRoutePolicy.Parse(rebound));
    }

    static HttpResponseMessage PolicyResponse(byte[] body, string etag = "\"v1\"", string cache = "max-age=60")
    {
        var response = new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(body) };
        response.Headers.ETag = EntityTagHeaderValue.Parse(etag);
        response.Headers.Date = DateTimeOffset.UtcNow;
        response.Headers.CacheControl = CacheControlHeaderValue.Parse(cache);
        return response;
    }

    [Fact]
    public async Task Route_policy_cache_serves_fresh_revalidates_with_etag_and_refetches_on_network_change()
    {
        var clock = new ManualClock();
        var network = new Responder(request => request.Headers.IfNoneMatch.Count > 0
            ? new HttpResponseMessage(HttpStatusCode.NotModified) { Headers = { CacheControl = CacheControlHeaderValue.Parse("max-age=60") } }
            : PolicyResponse(Policy()));
        var http = new HttpClient(network);
        var cache = new DownloadRoutePolicyCache();
        var first = await cache.Get(http, 0, clock, CancellationToken.None);
        Assert.NotNull(first);
        Assert.Equal(DownloadRoutes.PolicyUri, network.Requests[0].RequestUri);
        clock.Advance(TimeSpan.FromSeconds(30));
        Assert.Same(first, await cache.Get(http, 0, clock, CancellationToken.None));
        Assert.Single(network.Requests);
        clock.Advance(TimeSpan.FromSeconds(60));
        Assert.Same(first, await cache.Get(http, 0, clock, CancellationToken.None));
        Assert.Equal("\"v1\"", network.Requests[1].Headers.IfNoneMatch.Single().Tag);
        Assert.Same(first, await cache.Get(http, 1, clock, CancellationToken.None));
        Assert.Equal(3, network.Requests.Count);
    }

    [Fact]
    public async Task Route_policy_cache_refuses_weak_or_bad_replies_and_keeps_the_last_on_network_errors()
    {
        var clock = new ManualClock();
        Assert.Null(await new DownloadRoutePolicyCache().Get(new HttpClient(new Responder(_ => PolicyResponse(Policy(), "W/\"v1\""))), 0, clock, CancellationToken.None));
        Assert.Null(await new DownloadRoutePolicyCache().Get(new HttpClient(new Responder(_ => PolicyResponse(Policy(p => p["revision"] = 3)))), 0, clock, CancellationToken.None));
        var fail = false;
        var http = new HttpClient(new Responder(_ => fail ? throw new HttpRequestException("offline") : PolicyResponse(Policy(), cache: "no-cache")));
        var cache = new DownloadRoutePolicyCache();
        var kept = await cache.Get(http, 0, clock, CancellationToken.None);
        fail = true;
        Assert.Same(kept, await cache.Get(http, 0, clock, CancellationToken.None));
        await Assert.ThrowsAsync<HttpRequestException>(() => cache.Get(http, 1, clock, CancellationToken.None));
    }

    [Fact]
    public void Route_state_ranks_remembered_routes_first_and_failed_ones_last()
    {
        var routes = new[] { new DownloadRoute("a", "first-party", "{first-party}", 10), new DownloadRoute("b", "github", "{source}", 20), new DownloadRoute("c", "mirror", "{source}", 30) };
        var state = new DownloadRouteState(null, false);
        state.Remember("key", "policy", ["b", "a"], 0);
        Assert.Equal(["b", "a", "c"], state.Queue("key", routes, 0).Select(route => route.Id));
        Assert.Equal(["b", "a"], state.Cached("key", "policy", 0));
        state.Failed("key", "b", 0);
        Assert.Equal("a", state.Queue("key", routes, 0)[0].Id);
        Assert.Equal(["a"], state.Cached("key", "policy", 0));
        // Another policy or a changed network epoch forgets the order.
        Assert.Null(state.Cached("key", "other", 0));
        Assert.Null(state.Cached("key", "policy", 1));
        // At most sixteen keys are kept: the first one is dropped.
        for (var i = 0; i < 16; i++) state.Remember("k" + i, "policy", ["a"], 0);
        Assert.Null(state.Cached("key", "policy", 0));
    }

    // ---- package part cache ----

    [Fact]
    public void Part_cache_owns_its_directory_by_kind_and_drops_pending_transport()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        var signer = new Signer();
        var (bytes, signature) = ReleaseIndex(signer);
        var index = ModelReleaseIndex.Verify(bytes, signature, signer.Trust(), null);
        var plan = new PackageParts(null, null, null, []);
        using (var cache = new PackagePartCache(root, index, plan, signer.Trust(), CancellationToken.None))
        {
            Assert.Equal(Path.Combine(root, "part-cache"), cache.DirectoryPath);
            Assert.Equal("BBTMODEL-PARTS1\n", File.ReadAllText(Path.Combine(cache.DirectoryPath, "owned-model-parts")));
            File.WriteAllText(Path.Combine(cache.DirectoryPath, "transport.pending"), "partial");
        }
        Assert.False(File.Exists(Path.Combine(root, "part-cache", "transport.pending")));
        using (new PackagePartCache(root, index, plan, signer.Trust(), CancellationToken.None)) { }
        // A package cache does not take over the model cache's directory.
        var package = new PackageArtifact("pkg", ["node.zip"], "", false);
        Assert.Throws<InvalidDataException>(() => new PackagePartCache(root, package, plan, signer.Trust(), CancellationToken.None));
    }
}
