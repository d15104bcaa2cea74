using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Redirects;
using DorvoZa.Identity.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The SAML identity provider through the running broker: /saml/login, /saml/metadata, /saml/sso/request and
/// /saml/sso/confirm, with service providers and redirect clients set by environment (Tenant:Saml, Redirects) and a
/// bearer token from the provider stand-in. Run under `flock /tmp/broker-8081.lock`.
/// </summary>
[Collection("broker")]
public sealed class SamlIdentityProviderTests(ProviderFixture provider)
{
    const string Acs = "http://127.0.0.1:9/acs", TrustedAcs = "http://127.0.0.1:9/acs-trusted";

    static readonly Dictionary<string, string> Env = new()
    {
        ["Tenant__Saml__ServiceProviders__0__EntityId"] = "urn:test:trusted",
        ["Tenant__Saml__ServiceProviders__0__AssertionConsumerServiceUrl"] = TrustedAcs,
        ["Tenant__Saml__ServiceProviders__1__EntityId"] = "urn:test:sp",
        ["Tenant__Saml__ServiceProviders__1__AssertionConsumerServiceUrl"] = Acs,
        ["Tenant__Saml__ServiceProviders__2__EntityId"] = "urn:test:noacs",
        ["Redirects__Clients__0__ClientId"] = "urn:test:trusted",
        ["Redirects__Clients__0__Trusted"] = "true",
        ["Redirects__Clients__0__TargetUrl"] = "http://127.0.0.1:9/app",
        ["Redirects__Clients__1__ClientId"] = "urn:test:sp",
        ["Redirects__Clients__1__ClientName"] = "Test SP",
        ["Redirects__Clients__1__TargetUrl"] = "http://127.0.0.1:9/start",
    };

    async Task<Broker> StartAsync(Dictionary<string, string>? more = null)
    {
        var env = Env.Concat(more ?? []).ToDictionary();
        foreach (var (k, v) in env) Environment.SetEnvironmentVariable(k, v);
        try { return await Broker.StartAsync(provider); }
        finally { foreach (var k in env.Keys) Environment.SetEnvironmentVariable(k, null); }
    }

    /// <summary>An access token for the broker's audience, by the code flow of the provider stand-in.</summary>
    async Task<string> AccessTokenAsync()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        const string redirect = "http://127.0.0.1:9/cb";
        var authorize = await http.GetAsync($"{provider.Authority}/authorize?response_type=code&client_id=dorvoza-identity&scope=openid" +
                                            $"&redirect_uri={Uri.EscapeDataString(redirect)}&code_challenge=verifier-0123456789&code_challenge_method=plain");
        var code = Regex.Match(authorize.Headers.Location!.Query, "code=([^&]+)").Groups[1].Value;
        var token = await http.PostAsync($"{provider.Authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["code"] = Uri.UnescapeDataString(code), ["code_verifier"] = "verifier-0123456789",
            ["redirect_uri"] = redirect, ["client_id"] = "dorvoza-identity",
        }));
        return JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement.GetProperty("access_token").GetString()!;
    }

    static string AuthnRequest(string issuer, string? acs = null) => Convert.ToBase64String(Encoding.UTF8.GetBytes(
        $"""<samlp:AuthnRequest xmlns:samlp="urn:oasis:names:tc:SAML:2.0:protocol" xmlns:saml="urn:oasis:names:tc:SAML:2.0:assertion" ID="_r1" Version="2.0"{(acs is null ? "" : $" AssertionConsumerServiceURL=\"{acs}\"")}><saml:Issuer>{issuer}</saml:Issuer></samlp:AuthnRequest>"""));

    static HttpRequestMessage SsoRequest(string samlRequest, string? token, string path = "/saml/sso/request") =>
        new(HttpMethod.Post, path)
        {
            Content = new FormUrlEncodedContent(new Dictionary<string, string> { ["SAMLRequest"] = samlRequest, ["RelayState"] = "relay-42" }),
            Headers = { Authorization = token is null ? null : new AuthenticationHeaderValue("Bearer", token) },
        };

    static string Field(string html, string name) =>
        WebUtility.HtmlDecode(Regex.Match(html, $"name=\"{name}\" value=\"([^\"]*)\"").Groups[1].Value);

    static string FormAction(string html) => WebUtility.HtmlDecode(Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);

    /// <summary>Checks the assertion's enveloped signature with the IdP certificate the broker made in its output folder.</summary>
    static XmlDocument VerifiedResponse(Broker broker, string samlResponse)
    {
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(samlResponse)));
        var ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
        ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
        var signature = (XmlElement)doc.SelectSingleNode("//saml:Assertion/ds:Signature", ns)!;
        var signed = new SignedXml(doc);
        signed.LoadXml(signature);
        using var cert = X509CertificateLoader.LoadCertificateFromFile(Path.Combine(broker.OutDir, "saml-sign-only.cer"));
        Assert.True(signed.CheckSignature(cert, true));
        Assert.Equal("#" + ((XmlElement)signature.ParentNode!).GetAttribute("ID"), ((Reference)signed.SignedInfo!.References[0]!).Uri);
        return doc;
    }

    static string Xpath(XmlDocument doc, string path)
    {
        var ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
        return doc.SelectSingleNode(path, ns)!.Value ?? doc.SelectSingleNode(path, ns)!.InnerText;
    }

    /// <summary>The local names of an element's children, in order.</summary>
    static string Children(XmlDocument doc, string name) =>
        string.Join(" ", doc.SelectSingleNode($"//*[local-name()='{name}']")!.ChildNodes.Cast<XmlNode>().Select(n => n.LocalName));

    [Fact]
    public async Task LoginAndMetadata_ShowTheConfirmPageOrSendATrustedAppOn()
    {
        await using var broker = await StartAsync();

        var page = await broker.Http.GetAsync("/saml/login?sp=urn:test:sp&RelayState=relay-7");
        var html = await page.Content.ReadAsStringAsync();
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("Test SP wants to sign you in as TagTuner User.", html);
        Assert.Equal(("http://127.0.0.1:9/start", "relay-7"), (FormAction(html), Field(html, "RelayState")));

        var trusted = await broker.Http.GetAsync("/saml/login?sp=urn:test:trusted");
        Assert.Equal((HttpStatusCode.Redirect, "http://127.0.0.1:9/app"), (trusted.StatusCode, trusted.Headers.Location!.ToString()));

        Assert.Equal(HttpStatusCode.BadRequest, (await broker.Http.GetAsync("/saml/login")).StatusCode);
        var unknown = await broker.Http.GetAsync("/saml/login?sp=urn:test:other");
        Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        Assert.Contains("Unknown Service Provider: urn:test:other", await unknown.Content.ReadAsStringAsync());

        var metadata = await broker.Http.GetAsync("/saml/metadata");
        Assert.Equal("application/xml", metadata.Content.Headers.ContentType!.MediaType);
        Assert.StartsWith("<!-- SAML Metadata Placeholder.", await metadata.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SsoRequest_PostsASignedAssertionToTheAcs()
    {
        await using var broker = await StartAsync();
        var token = await AccessTokenAsync();

        var page = await broker.Http.SendAsync(SsoRequest(AuthnRequest("urn:test:trusted", TrustedAcs), token));
        var html = await page.Content.ReadAsStringAsync();
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal((TrustedAcs, "relay-42"), (FormAction(html), Field(html, "RelayState")));
        Assert.Contains("document.getElementById('samlForm').submit();", html);

        var response = VerifiedResponse(broker, Field(html, "SAMLResponse"));
        // SAML's order: the Issuer (Tenant:Issuer) first in both, the signature after the assertion's.
        Assert.Equal(("Issuer Status Assertion", "Issuer Signature Subject Conditions AuthzDecisionStatement"),
            (Children(response, "Response"), Children(response, "Assertion")));
        Assert.Equal(("http://127.0.0.1:8081", "http://127.0.0.1:8081"), (Xpath(response, "/*/saml:Issuer"), Xpath(response, "//saml:Assertion/saml:Issuer")));
        Assert.Equal("demo-user", Xpath(response, "//saml:NameID"));   // the token's sub
        Assert.Equal("urn:test:trusted", Xpath(response, "//saml:Audience"));
        Assert.Equal(TrustedAcs, Xpath(response, "//saml:SubjectConfirmationData/@Recipient"));
        Assert.Equal(("Permit", "urn:test:trusted"), (Xpath(response, "//saml:AuthzDecisionStatement/@Decision"), Xpath(response, "//saml:AuthzDecisionStatement/@Resource")));
    }

    [Fact]
    public async Task SsoRequest_RefusesBadRequestsAndSendsAnonymousUsersToLogin()
    {
        await using var broker = await StartAsync();
        var token = await AccessTokenAsync();

        async Task<(HttpStatusCode, string)> Post(HttpRequestMessage request)
        {
            var r = await broker.Http.SendAsync(request);
            return (r.StatusCode, r.StatusCode == HttpStatusCode.Redirect ? r.Headers.Location!.ToString() : await r.Content.ReadAsStringAsync());
        }

        Assert.Equal(HttpStatusCode.BadRequest, (await broker.Http.PostAsync("/saml/sso/request", new StringContent("{}"))).StatusCode);
        Assert.Contains("Unknown Service Provider: urn:test:other", (await Post(SsoRequest(AuthnRequest("urn:test:other"), token))).Item2);
        Assert.Contains("No AssertionConsumerServiceUrl registered for Service Provider: urn:test:noacs", (await Post(SsoRequest(AuthnRequest("urn:test:noacs", Acs), token))).Item2);
        Assert.Contains($"ACS URL mismatch. Received: http://127.0.0.1:9/evil, Expected: {Acs}", (await Post(SsoRequest(AuthnRequest("urn:test:sp", "http://127.0.0.1:9/evil"), token))).Item2);

        // Anonymous, or force_auth even with a token: to the login page, path and query escaped as one value.
        Assert.Equal((HttpStatusCode.Redirect, "/ui/login?ReturnUrl=%2Fsaml%2Fsso%2Frequest"), await Post(SsoRequest(AuthnRequest("urn:test:sp"), null)));
        Assert.Equal((HttpStatusCode.Redirect, "/ui/login?ReturnUrl=%2Fsaml%2Fsso%2Frequest%3Fforce_auth%3D1"),
            await Post(SsoRequest(AuthnRequest("urn:test:sp", Acs.ToUpperInvariant()), token, "/saml/sso/request?force_auth=1")));

        // Signed in, the browser comes back from the login by GET: the request posted before it is answered.
        var back = await (await broker.Http.SendAsync(new HttpRequestMessage(HttpMethod.Get, "/saml/sso/request")
            { Headers = { Authorization = new AuthenticationHeaderValue("Bearer", token) } })).Content.ReadAsStringAsync();
        Assert.Equal(("/saml/sso/confirm", "relay-42"), (FormAction(back), Field(back, "RelayState")));
    }

    [Fact]
    public async Task SsoConfirm_RebuildsTheAssertionFromTheSession()
    {
        await using var broker = await StartAsync();
        var token = await AccessTokenAsync();

        // Without an ACS in the request the registered one is used; the untrusted SP asks the user first.
        var confirm = await (await broker.Http.SendAsync(SsoRequest(AuthnRequest("urn:test:sp"), token))).Content.ReadAsStringAsync();
        Assert.Equal(("/saml/sso/confirm", "relay-42"), (FormAction(confirm), Field(confirm, "RelayState")));
        Assert.Contains("Test SP wants to sign you in as", confirm);

        var posted = await broker.Http.SendAsync(new HttpRequestMessage(HttpMethod.Post, "/saml/sso/confirm")
        {
            Content = new FormUrlEncodedContent(new Dictionary<string, string> { ["RelayState"] = "relay-42" }),
            Headers = { Authorization = new AuthenticationHeaderValue("Bearer", token) },
        });
        var html = await posted.Content.ReadAsStringAsync();
        Assert.Equal((Acs, "relay-42"), (FormAction(html), Field(html, "RelayState")));
        var response = VerifiedResponse(broker, Field(html, "SAMLResponse"));
        Assert.Equal(("urn:test:sp", "http://127.0.0.1:8081", "demo-user"),
            (Xpath(response, "//saml:Audience"), Xpath(response, "//saml:Assertion/saml:Issuer"), Xpath(response, "//saml:NameID")));

        // Another browser (no session cookie) has nothing to confirm.
        using var other = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) };
        var none = await other.PostAsync("/saml/sso/confirm", new FormUrlEncodedContent(new Dictionary<string, string>()));
        Assert.Equal(HttpStatusCode.BadRequest, none.StatusCode);
        Assert.Contains("SAML request not found in session.", await none.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SsoConfirm_RefusesTheTokensSubjectWhenItIsDenied()
    {
        await using var broker = await StartAsync(new() { ["Redirects__DeniedSubjects__SAML-Login__0"] = "demo-user" });
        var refused = await broker.Http.SendAsync(SsoRequest(AuthnRequest("urn:test:sp"), await AccessTokenAsync(), "/saml/sso/confirm"));
        Assert.Contains("This account may not use SAML-Login.", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task RedirectService_RefusesOnlyTheSubjectsListedForTheContext()
    {
        var service = new RedirectService(Microsoft.Extensions.Options.Options.Create(new RedirectSettings { DeniedSubjects = { ["SAML-Login"] = ["u-1"] } }));

        var denied = await service.CheckUserAccessAsync("SAML-Login", "u-1");
        Assert.False(denied.Allowed);
        Assert.NotNull(denied.Reason);
        Assert.True((await service.CheckUserAccessAsync("SAML-Login", "u-2")).Allowed);
        Assert.True((await service.CheckUserAccessAsync("Other", "u-1")).Allowed);
    }

    [Fact]
    public void CertificateProvider_GivesTheCertificateFileAsBase64AndTheMetadataUrl()
    {
        var path = Path.Combine(Path.GetTempPath(), $"saml-{Guid.NewGuid():N}.cer");
        var settings = new TenantSettings { Issuer = "http://127.0.0.1:8081/", Saml = { SamlX509CertificatePath = path } };
        var provider = new SamlCertificateProvider(Microsoft.Extensions.Options.Options.Create(settings), NullLogger<SamlCertificateProvider>.Instance);

        Assert.Equal("http://127.0.0.1:8081//saml/metadata", provider.GetIdpMetadataRedirect());
        Assert.Throws<FileNotFoundException>(provider.GetX509CertificateBase64);
        File.WriteAllBytes(path, [1, 2, 3]);
        try
        {
            Assert.Equal("AQID", provider.GetX509CertificateBase64());
            File.WriteAllBytes(path, [9]);
            Assert.Equal("AQID", provider.GetX509CertificateBase64());   // the first successful read is kept
        }
        finally { File.Delete(path); }

        settings.Saml.SamlX509CertificatePath = " ";
        var unset = new SamlCertificateProvider(Microsoft.Extensions.Options.Options.Create(settings), NullLogger<SamlCertificateProvider>.Instance);
        Assert.Throws<InvalidOperationException>(unset.GetX509CertificateBase64);
    }
}
