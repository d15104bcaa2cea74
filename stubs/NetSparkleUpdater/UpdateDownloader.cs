// Stands in for the NetSparkleUpdater library (not served on NuGet): the update file downloader,
// written from the WPF tuner app's calls.
using System.IO;

namespace NetSparkleUpdater.Downloaders
{
    public class UpdateDownloader
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly Action<long, long>? _progress;

        /// <param name="progress">Called as bytes arrive with (total bytes, or -1 when unknown; bytes so far).</param>
        public UpdateDownloader(Action<long, long>? progress)
        {
            _progress = progress;
        }

        public async Task DownloadAsync(Uri source, string destinationPath, CancellationToken cancellationToken = default)
        {
            using var response = await Http.GetAsync(source, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            response.EnsureSuccessStatusCode();
            long total = response.Content.Headers.ContentLength ?? -1;
            await using var input = await response.Content.ReadAsStreamAsync(cancellationToken);
            await using var output = File.Create(destinationPath);
            var buffer = new byte[81920];
            long received = 0;
            int read;
            while ((read = await input.ReadAsync(buffer, cancellationToken)) > 0)
            {
                await output.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
                received += read;
                _progress?.Invoke(total, received);
            }
        }
    }
}
