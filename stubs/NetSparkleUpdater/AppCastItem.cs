// Stands in for the NetSparkleUpdater library (not served on NuGet): one release of an app cast
// (Sparkle RSS feed), written from the WPF tuner app's calls.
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
        /// <summary>Size of the download in bytes (enclosure length).</summary>
        public long UpdateSize { get; set; }

        /// <summary>
        /// Reads the &lt;item&gt;s of an app cast; items without an enclosure url or version are skipped.
        /// </summary>
        public static List<AppCastItem> Parse(string xml)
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
                });
            }
            return items;
        }
    }
}
