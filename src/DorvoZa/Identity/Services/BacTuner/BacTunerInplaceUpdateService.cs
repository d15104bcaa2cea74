/*
 * Checks a JSON update feed, downloads and DSA-verifies a release ZIP, stages its files in a
 * sibling "-new" folder next to the application directory, and hands off to a batch script that
 * copies them over the running install. PerformInplaceUpdateAsync drives the whole path in order:
 * CheckForUpdateAsync, DownloadZipAsync, VerifyDsaSignature, ExtractZipToNewAsync, then
 * BacTunerUpdateInstaller writes and launches update.cmd. The download and extract steps share one
 * fixed temp folder, so the signature check reads the files the download left there. Every public
 * entry point reports failure through its returned tuple instead of throwing.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using NetSparkleUpdater;
using NetSparkleUpdater.SignatureVerifiers;

namespace DorvoZa.Identity.Services.BacTuner
{
    /// <summary>
    /// In-place updater.
    /// Загружает ZIP, проверяет DSA подпись, распаковывает в -new, 
    /// создает update.cmd helper, перезапускает приложение.
    /// </summary>
    public class BacTunerInplaceUpdateService
    {
        /// <summary>
        /// One client serves the feed request, the ZIP download and the signature download.
        /// </summary>
        private readonly HttpClient _http = new();
        private readonly string _appExePath;

        public BacTunerInplaceUpdateService()
        {
            // This holds the base directory, not an exe file. If it is C:\Apps\Tool\ with a
            // trailing separator, Path.GetDirectoryName later yields C:\Apps\Tool, which is the
            // folder the "-new" and update.cmd paths are built from.
            _appExePath = AppContext.BaseDirectory;
        }

        /// <summary>
        /// Читает feed обновлений и возвращает URL и версию release ZIP.
        /// </summary>
        public async Task<(bool exists, string? downloadUrl, string? version, string? publicKey, string? error)> 
            CheckForUpdateAsync(BacTunerUpdaterConfig config, CancellationToken ct = default)
        {
            try
            {
                // Парсим config.json для получения URL и public key
                var configContent = await _http.GetStringAsync(config.UpdateFeedUrl, ct);
                // The feed is expected to be a JSON object with string properties "downloadUrl"
                // and "version". A missing property becomes null here and is only rejected later
                // by PerformInplaceUpdateAsync.
                var json = JsonDocument.Parse(configContent);
                
                var downloadUrl = json.RootElement.TryGetProperty("downloadUrl", out var urlProp) 
                    ? urlProp.GetString() : null;
                var version = json.RootElement.TryGetProperty("version", out var verProp) 
                    ? verProp.GetString() : null;

                if (version != null && Version.TryParse(version, out var feedVersion)
                    && typeof(BacTunerInplaceUpdateService).Assembly.GetName().Version is { } currentVersion
                    && feedVersion <= currentVersion)
                    return (false, null, version, config.PublicKey, "No newer version available");

                // A null or unparsable version skips the comparison and is reported as available.
                // The public key always comes from the config, never from the feed.
                return (true, downloadUrl, version, config.PublicKey, null);
            }
            catch (Exception ex)
            {
                // Network, JSON or cancellation errors end up here, with only the exception
                // message kept.
                return (false, null, null, null, ex.Message);
            }
        }

        /// <summary>
        /// Выполняет in-place обновление: скачивает ZIP, проверяет DSA, распаковывает, подготавливает helper.
        /// </summary>
        public async Task<(bool success, string? message, string? error)> 
            PerformInplaceUpdateAsync(BacTunerUpdaterConfig config, CancellationToken ct = default)
        {
            try
            {
                var checkResult = await CheckForUpdateAsync(config, ct);
                // "No newer version available" also arrives through this branch, prefixed with
                // "Update check failed:".
                if (!checkResult.exists)
                    return (false, null, $"Update check failed: {checkResult.error}");

                // These throws are caught below and turned into the error element of the result.
                var downloadUrl = checkResult.downloadUrl ?? throw new InvalidOperationException("No download URL in feed");
                var version = checkResult.version ?? throw new InvalidOperationException("No version in feed");
                var publicKeyPem = checkResult.publicKey ?? throw new InvalidOperationException("No public key available");

                // Скачиваем install binding ZIP
                var zipPath = await DownloadZipAsync(downloadUrl, ct);

                // Проверяем DSA подпись
                if (!VerifyDsaSignature(zipPath, publicKeyPem))
                    return (false, null, "DSA signature verification failed");

                // Распаковываем в -new
                var newDir = await ExtractZipToNewAsync(zipPath, ct);

                // Создаем helper update.cmd
                var scriptResult = BacTunerUpdateInstaller.CreateUpdateScript(
                    newDir,
                    _appExePath,
                    config.MutexName);
                // When script creation fails, nothing is launched and the staged "-new" folder is
                // left in place.
                if (!scriptResult.success)
                    return (false, null, scriptResult.error?.Message);

                // This must resolve to the same path CreateUpdateScript wrote to. Both derive it
                // from _appExePath in the same way.
                var updateScript = Path.Combine(
                    Path.GetDirectoryName(_appExePath) ?? AppContext.BaseDirectory,
                    "update.cmd");

                // The script only exists after CreateUpdateScript succeeded, so this call must
                // stay after that check.
                BacTunerUpdateInstaller.WriteAndLaunchScript(updateScript);

                return (true, $"Update prepared. Version {version} ready. Application will restart.", null);
            }
            catch (Exception ex)
            {
                return (false, null, ex.Message);
            }
        }

        private async Task<string> DownloadZipAsync(string url, CancellationToken ct)
        {
            // A fixed folder name is used and wiped on each call, so any earlier download and
            // extraction are discarded.
            var tempDir = Path.Combine(Path.GetTempPath(), "BacTuner-update");
            if (Directory.Exists(tempDir))
                Directory.Delete(tempDir, recursive: true);
            Directory.CreateDirectory(tempDir);

            var zipPath = Path.Combine(tempDir, "update.zip");
            // The whole ZIP is read into memory before being written to disk.
            var bytes = await _http.GetByteArrayAsync(url, ct);
            await File.WriteAllBytesAsync(zipPath, bytes, ct);
            // Подпись лежит рядом с ZIP ({url}.sig); VerifyDsaSignature читает её из zipPath + ".sig".
            using var sigResponse = await _http.GetAsync(url + ".sig", ct);
            // If the signature request fails, no .sig file is written and the verification that
            // follows returns false.
            if (sigResponse.IsSuccessStatusCode)
                await File.WriteAllBytesAsync(zipPath + ".sig", await sigResponse.Content.ReadAsByteArrayAsync(ct), ct);
            return zipPath;
        }

        private bool VerifyDsaSignature(string zipPath, string publicKeyPem)
        {
            try
            {
                using var dsa = System.Security.Cryptography.DSA.Create();
                // The key must be a PEM-encoded DSA public key. A malformed key throws and ends in
                // the catch, which returns false.
                dsa.ImportFromPem(publicKeyPem.Trim());

                var data = File.ReadAllBytes(zipPath);
                
                // Пытаемся проверить подпись из файла *.sig
                var sigPath = zipPath + ".sig";
                // A missing signature file is treated as a failed verification, not as an unsigned
                // but acceptable update.
                if (!File.Exists(sigPath))
                    return false;

                var sigData = File.ReadAllBytes(sigPath);
                // The signature is checked over the raw ZIP bytes using SHA-256 as the hash.
                return dsa.VerifyData(data, sigData, System.Security.Cryptography.HashAlgorithmName.SHA256);
            }
            catch
            {
                // Any I/O or crypto exception counts as a failed verification.
                return false;
            }
        }

        private async Task<string> ExtractZipToNewAsync(string zipPath, CancellationToken ct)
        {
            var tempDir = Path.GetDirectoryName(zipPath)!;
            // The extraction folder sits beside update.zip inside the shared temp folder.
            var extractDir = Path.Combine(tempDir, "extract");

            if (Directory.Exists(extractDir))
                Directory.Delete(extractDir, recursive: true);
            Directory.CreateDirectory(extractDir);

            // Простая распаковка ZIP (используем ZipFile из стандартной библиотеки)
            System.IO.Compression.ZipFile.ExtractToDirectory(zipPath, extractDir, overwriteFiles: true);

            // Перемещаем содержимое в -new папку
            var appDir = Path.GetDirectoryName(_appExePath)!;
            // Example: an app directory of C:\Apps\Tool gives a staging folder of
            // C:\Apps\Tool-new.
            var appNewDir = appDir + "-new";

            // The staging folder is recreated empty so files from an earlier staged update cannot
            // mix in.
            if (Directory.Exists(appNewDir))
                Directory.Delete(appNewDir, recursive: true);
            Directory.CreateDirectory(appNewDir);

            // Only files are enumerated, so empty folders from the ZIP are not recreated in the
            // staging folder.
            foreach (var file in Directory.GetFiles(extractDir, "*", SearchOption.AllDirectories))
            {
                var rel = Path.GetRelativePath(extractDir, file);
                var target = Path.Combine(appNewDir, rel);
                var targetDir = Path.GetDirectoryName(target);
                if (targetDir != null)
                    Directory.CreateDirectory(targetDir);
                File.Copy(file, target, overwrite: true);
            }

            return appNewDir;
        }
    }
}
