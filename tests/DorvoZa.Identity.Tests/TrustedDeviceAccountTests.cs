using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity.Tests;

/// <summary>The trusted-device AccountService (device id from cookie, header, query or this machine; readiness).</summary>
public sealed class TrustedDeviceAccountTests
{
    static DefaultHttpContext Request(string? cookie = null, string? header = null, string? query = null)
    {
        var context = new DefaultHttpContext();
        if (cookie is not null) context.Request.Headers.Cookie = $"{AccountService.TrustedDeviceCookieName}={cookie}";
        if (header is not null) context.Request.Headers["X-Device-Id"] = header;
        if (query is not null) context.Request.QueryString = new QueryString($"?deviceId={query}");
        return context;
    }

    [Fact]
    public async Task Without_anything_from_the_client_the_id_is_a_stable_hash_of_this_machine()
    {
        using var service = new AccountService();

        var first = await service.ResolveTrustedDeviceIdAsync(Request());
        var second = await service.ResolveTrustedDeviceIdAsync(Request());

        Assert.Matches("^[0-9a-f]{64}$", first);
        Assert.Equal(first, second);
    }

    [Fact]
    public async Task A_valid_cookie_wins_over_header_and_query()
    {
        using var service = new AccountService();
        var id = new string('A', 64);

        Assert.Equal(id.ToLowerInvariant(), await service.ResolveTrustedDeviceIdAsync(Request(cookie: id, header: "hdr", query: "q")));
    }

    [Fact]
    public async Task A_cookie_that_is_no_device_id_falls_through_to_the_header_then_the_query()
    {
        using var service = new AccountService();

        Assert.Equal("hdr-1", await service.ResolveTrustedDeviceIdAsync(Request(cookie: "not-an-id", header: " hdr-1 ", query: "q-1")));
        Assert.Equal("q-1", await service.ResolveTrustedDeviceIdAsync(Request(cookie: "not-an-id", query: " q-1 ")));
    }

    [Fact]
    public async Task It_is_ready_after_WaitForReadyAsync_and_not_after_Dispose()
    {
        var service = new AccountService();
        Assert.False(service.IsReady());

        await service.WaitForReadyAsync();
        await service.WaitForReadyAsync();
        Assert.True(service.IsReady());

        service.Dispose();
        Assert.False(service.IsReady());
    }

    [Fact]
    public async Task WaitForReadyAsync_honours_a_cancelled_token()
    {
        using var service = new AccountService();
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => service.WaitForReadyAsync(new CancellationToken(true)));
        Assert.False(service.IsReady());
    }
}
