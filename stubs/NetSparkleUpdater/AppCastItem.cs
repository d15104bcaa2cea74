// Stands in for the NetSparkleUpdater library (not served on NuGet): one release of an app cast
// (Sparkle RSS feed, or its JSON form), written from the calls of the WPF tuner app, the updaters of
// src/DorvoZa/Identity and the BBRDummy upgrade package handler.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;

namespace NetSparkleUpdater
{
    public class AppCastItem
    {
        private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        public string? Title { get; set; }
        public string Version { get; set; } = "";
        public string DownloadLink { get; set; } = "";
        /// <summary>Base64 Ed25519 signature of the download (sparkle:edSignature).</summary>
        public string? DownloadSignature { get; set; }
        /// <summary>The same signature, under the name the upgrade package handler reads.</summary>
        public string? Ed25519Signature => DownloadSignature;
        /// <summary>Size of the download in bytes (enclosure length).</summary>
        public long UpdateSize { get; set; }
        /// <summary>The same size, under the name the version service reads.</summary>
        public long DownloadSize => UpdateSize;
        /// <summary>Release description (HTML allowed).</summary>
        public string? Description { get; set; }
        public string? ReleaseNotesLink { get; set; }
        public DateTime PublicationDate { get; set; }
        /// <summary>Marked critical (sparkle:criticalUpdate, or "is_critical" in a JSON app cast).</summary>
        public bool CriticalUpdate { get; set; }
        /// <summary>The "metadata" object of a JSON app cast item (string values); null for RSS items.</summary>
        public ConcurrentDictionary<string, string>? JsonMetadataDict { get; set; }

        /// <summary>
        /// Reads the items of an app cast: a JSON document ({"items": [...]}) or a Sparkle RSS feed.
        /// Items without a download url or version are skipped.
        /// </summary>
        public static List<AppCastItem> Parse(string text)
        {
            return text.TrimStart().StartsWith('{') ? ParseJson(text) : ParseRss(text);
        }

        private static List<AppCastItem> ParseRss(string xml)
        {
            var items = new List<AppCastItem>();
            foreach (var item in XDocument.Parse(xml).Descendants("item"))
            {
                var enclosure = item.Element("enclosure");
                var url = (string?)enclosure?.Attribute("url");
                var version = (string?)enclosure?.Attribute(Sparkle + "version")
                              ?? (string?)item.Element(Sparkle + "version");
                if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(version))
                    continue;
                items.Add(new AppCastItem
                {
                    Title = (string?)item.Element("title"),
                    Version = version,
                    DownloadLink = url,
                    DownloadSignature = (string?)enclosure!.Attribute(Sparkle + "edSignature"),
                    UpdateSize = long.TryParse((string?)enclosure.Attribute("length"), out var length) ? length : 0,
                    Description = (string?)item.Element("description"),
                    ReleaseNotesLink = (string?)item.Element(Sparkle + "releaseNotesLink"),
                    PublicationDate = DateTime.TryParse((string?)item.Element("pubDate"), CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal, out var date) ? date : DateTime.MinValue,
                    CriticalUpdate = item.Element(Sparkle + "criticalUpdate") != null,
                });
            }
            return items;
        }

        private static List<AppCastItem> ParseJson(string json)
        {
            var items = new List<AppCastItem>();
            using var document = JsonDocument.Parse(json);
            if (!document.RootElement.TryGetProperty("items", out var list) || list.ValueKind != JsonValueKind.Array)
                return items;
            foreach (var item in list.EnumerateArray())
            {
                var url = Text(item, "url");
                var version = Text(item, "version");
                if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(version))
                    continue;
                ConcurrentDictionary<string, string>? metadata = null;
                if (item.TryGetProperty("metadata", out var meta) && meta.ValueKind == JsonValueKind.Object)
                {
                    metadata = new ConcurrentDictionary<string, string>();
                    foreach (var pair in meta.EnumerateObject())
                        metadata[pair.Name] = pair.Value.ValueKind == JsonValueKind.String ? pair.Value.GetString()! : pair.Value.GetRawText();
                }
                items.Add(new AppCastItem
                {
                    Title = Text(item, "title"),
                    Version = version,
                    DownloadLink = url,
                    DownloadSignature = Text(item, "signature"),
                    UpdateSize = item.TryGetProperty("size", out var size) && size.TryGetInt64(out var bytes) ? bytes : 0,
                    Description = Text(item, "description"),
                    ReleaseNotesLink = Text(item, "release_notes_link"),
                    PublicationDate = DateTime.TryParse(Text(item, "publication_date"), CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal, out var date) ? date : DateTime.MinValue,
                    CriticalUpdate = item.TryGetProperty("is_critical", out var critical) && critical.ValueKind == JsonValueKind.True,
                    JsonMetadataDict = metadata,
                });
            }
            return items;
        }

        private static string? Text(JsonElement item, string name)
            => item.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
    }
}
