using System.Globalization;
using System.Net.Http.Headers;
using System.Reflection;
using System.Xml.Linq;

namespace DorvoZa.Identity.Updates;

public partial class TeamCityManager
{
    /// <summary>A downloaded installer is at <see cref="DownloadPath"/>.</summary>
    public bool IsDownloadReady { get; private set; }

    public string? DownloadPath { get; private set; }

    /// <summary>The TeamCity build configuration that publishes the releases.</summary>
    private static string BuildKey(bool preRelease) => preRelease ? "DorvoZa_PreRelease" : "DorvoZa_Release";
}

/// <summary>A release build, as its app cast describes it.</summary>
public class AppCastItemEx : NetSparkle.AppCastItem
{
    /// <summary>The build's installer is for Windows (enclosure sparkle:os="windows").</summary>
    public bool IsWindowsUpdate { get; set; }
}

/// <summary>
/// The releases of the last successful build of a TeamCity build configuration: the app cast (Sparkle RSS) it
/// publishes as its artifact appcast.xml.
/// </summary>
public static class TeamCityReleaseFeed
{
    private static readonly HttpClient Http = new();

    /// <summary>The TeamCity server (scheme and host).</summary>
    public static string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_TEAMCITY_URL") ?? "https://teamcity.example";

    /// <summary>An access token for artifacts that guests may not read; null: guest access.</summary>
    public static string? AccessToken { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_TEAMCITY_TOKEN");

    /// <summary>
    /// Releases for <paramref name="culture"/> (items whose xml:lang is that neutral culture, or that name none);
    /// pre-release items (sparkle:channel) only when <paramref name="preRelease"/>.
    /// </summary>
    public static async Task<AppCastItemEx[]> GetReleaseBuildsAsync(string? culture, string? versionPostfix, bool preRelease, string key)
    {
        var url = $"{BaseUrl.TrimEnd('/')}/guestAuth/repository/download/{key}/.lastSuccessful/appcast.xml";
        var builds = new List<AppCastItemEx>();
        foreach (var element in XDocument.Parse(await Http.GetStringAsync(url)).Descendants("item"))
        {
            var item = new AppCastItemEx();
            if (!NetSparkle.AppCastItem.TryRead(element, item))
                continue;
            var lang = (string?)element.Attribute(XNamespace.Xml + "lang");
            if (!string.IsNullOrEmpty(lang) && !string.IsNullOrEmpty(culture)
                && !string.Equals(new CultureInfo(lang).NeutralCultureAsync(), culture, StringComparison.OrdinalIgnoreCase))
                continue;
            if (!preRelease && element.Element(NetSparkleNs + "channel") != null)
                continue;
            item.IsWindowsUpdate = string.Equals((string?)element.Element("enclosure")!.Attribute(NetSparkleNs + "os"), "windows", StringComparison.OrdinalIgnoreCase);
            builds.Add(item);
        }
        return builds.ToArray();
    }

    private static readonly XNamespace NetSparkleNs = "http://www.andymatuschak.org/xml-namespaces/sparkle";
}

public static class CultureInfoExtensions
{
    /// <summary>The name of the culture's neutral culture ("de" for de-AT); "" for the invariant culture.</summary>
    public static string NeutralCultureAsync(this CultureInfo culture) =>
        culture.IsNeutralCulture || culture.Parent == CultureInfo.InvariantCulture
            ? culture.Name.Split('-')[0]
            : culture.Parent.NeutralCultureAsync();
}

public static class HttpClientExtensions
{
    /// <summary>Opens the build's file with <see cref="TeamCityReleaseFeed.AccessToken"/>; null when no token is
    /// set, so the caller reads it as a guest.</summary>
    public static async Task<Stream?> GetFileWithAuthAsync(this HttpClient http, string url, AppCastItemEx item, CancellationToken ct)
    {
        if (string.IsNullOrEmpty(TeamCityReleaseFeed.AccessToken))
            return null;
        var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", TeamCityReleaseFeed.AccessToken);
        var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStreamAsync(ct);
    }
}

public static class AppDetails
{
    /// <summary>The app's own assembly (the entry assembly).</summary>
    public static Assembly ApplicationAssembly => Assembly.GetEntryAssembly() ?? typeof(AppDetails).Assembly;
}
