using System.Text;
using DorvoZa.Technical.Identity;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The bootstrap IPC frame reader. A frame is 20 header bytes, the Int32 metadata length at byte 20,
/// the JSON {"Type":…,"Meta":{…}} from byte 24, then blobs.
/// </summary>
public sealed class BootstrapMessageTests
{
    static byte[] Frame(string json, byte[]? blobs = null, int? length = null)
    {
        var meta = Encoding.UTF8.GetBytes(json);
        return [.. new byte[20], .. BitConverter.GetBytes(length ?? meta.Length), .. meta, .. blobs ?? []];
    }

    // ---- the job ----

    [Fact]
    public void Parse_reads_a_tunnelled_handler_request_with_headers_and_cookies()
    {
        var frame = Frame("""
            {"Type":"HandlerRequest","Meta":{"Method":"POST","Path":"/token","Port":8443,"Body":"a=1",
             "Headers":[{"Name":"Accept","Value":"*/*"},{"Name":"X-Only-Name"}],"Cookies":["s=1","s=1"]}}
            """, blobs: [1, 2, 3]);

        var request = Assert.IsType<HandlerRequest>(BootstrapMessage.Parse(frame));

        Assert.Equal(("POST", "/token", (ushort)8443, "a=1"), (request.Method, request.Path, request.Port, request.Body));
        Assert.Equal(["Accept=*/*", "X-Only-Name="], request.Headers.Select(h => $"{h.Name}={h.Value}"));
        Assert.Equal(["s=1", "s=1"], request.Cookies);
    }

    // ---- each kind and its defaults ----

    [Fact]
    public void Every_kind_is_read_with_its_fields_or_defaults()
    {
        var response = Assert.IsType<HandlerResponse>(BootstrapMessage.Parse(Frame(
            """{"Type":"HandlerResponse","Meta":{"Status":302,"Body":"","Headers":{"Location":"/x"},"SetCookies":["a=b"]}}""")));
        Assert.Equal((302, "Location", "/x", "a=b"), (response.Status, response.Headers[0].Name, response.Headers[0].Value, response.SetCookies[0]));

        var offer = Assert.IsType<UpdateOfferMessage>(BootstrapMessage.Parse(Frame(
            """{"Type":"UpdateOffer","Meta":{"Version":"2.1","SizeBytes":5000000000,"Mandatory":true}}""")));
        Assert.Equal(("2.1", "", 5000000000L, true), (offer.Version, offer.Url, offer.SizeBytes, offer.Mandatory));

        var log = Assert.IsType<BootstrapLog>(BootstrapMessage.Parse(Frame("""{"Type":"Log"}""")));
        Assert.Equal(("info", "Core", ""), (log.Level, log.Category, log.Message));

        Assert.False(Assert.IsType<MfaResponse>(BootstrapMessage.Parse(Frame("""{"Type":"MfaResponse","Meta":{}}"""))).Confirmed);
        Assert.Equal("tok", Assert.IsType<TokenResponse>(BootstrapMessage.Parse(Frame(
            """{"Type":"TokenResponse","Meta":{"Token":"tok","IdentityToken":"id"}}"""))).Token);
        Assert.Equal("https://sso", Assert.IsType<DiscoveryResponse>(BootstrapMessage.Parse(Frame(
            """{"Type":"DiscoveryResponse","Meta":{"Authority":"https://sso","SignIn":"/in"}}"""))).Authority);
        Assert.Equal("apply", Assert.IsType<UpdateActionMessage>(BootstrapMessage.Parse(Frame(
            """{"Type":"UpdateAction","Meta":{"Action":"apply"}}"""))).Action);
        Assert.Equal("denied", Assert.IsType<TokenError>(BootstrapMessage.Parse(Frame(
            """{"Type":"TokenError","Meta":{"Error":"denied","ErrorDescription":"no"}}"""))).Error);
        Assert.Equal("u", Assert.IsType<MfaChallenge>(BootstrapMessage.Parse(Frame(
            """{"Type":"MfaChallenge","Meta":{"Username":"u","Password":"p"}}"""))).Username);
    }

    [Fact]
    public void A_discovery_request_is_always_the_shared_instance()
    {
        Assert.Same(DiscoveryRequest.Instance, BootstrapMessage.Parse(Frame("""{"Type":"DiscoveryRequest","Meta":{"x":1}}""")));
        Assert.Same(DiscoveryRequest.Instance, BootstrapMessage.Parse(Frame("""{"Type":"DiscoveryRequest"}""")));
    }

    // ---- error paths ----

    [Theory]
    [InlineData("""{"Meta":{}}""")]
    [InlineData("""{"Type":"Bogus"}""")]
    public void A_missing_or_unknown_type_is_an_invalid_message(string json)
    {
        var e = Assert.Throws<Exception>(() => BootstrapMessage.Parse(Frame(json)));
        Assert.Equal("Invalid IPC message received", e.Message);
    }

    [Fact]
    public void Required_fields_missing_and_bad_values_throw()
    {
        Assert.Throws<KeyNotFoundException>(() => BootstrapMessage.Parse(Frame("""{"Type":"TokenResponse","Meta":{"Token":"t"}}""")));
        Assert.Throws<KeyNotFoundException>(() => BootstrapMessage.Parse(Frame("""{"Type":"HandlerResponse","Meta":{"Body":""}}""")));
        Assert.Throws<InvalidOperationException>(() => BootstrapMessage.Parse(Frame("""{"Type":"UpdateOffer","Meta":{"Mandatory":"yes"}}""")));
        Assert.ThrowsAny<Exception>(() => BootstrapMessage.Parse(Frame("""{"Type":"Log"}""", length: 400)));
    }
}
