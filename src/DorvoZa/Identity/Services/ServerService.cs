/*
 * Builds an appcast from the given settings and stores the first value returned by the key
 * generator in a per-version XML file under wwwroot, returning the appcast result.
 */
using DorvoZa.Identity.Model;

namespace DorvoZa.Identity.Services;

public class ServerService(
    IAppCastGeneratorService appCastGenerator
    , IKeyGeneratorService keyGenerator) : IServerService
{
    public async Task<ServerServiceResult> Init(GenerationModel data)
    {
        var (publicExportKey, _) = keyGenerator.CreateKey();
        var result = appCastGenerator.Create(data);

        // For version 1.2 this yields the base directory followed by wwwroot/public-1.2.xml.
        var publicKeyFilePath = $"{AppContext.BaseDirectory}wwwroot/public-{data.ApplicationVersion}.xml";

        // An existing file is kept, so a version's file is written only once.
        if (!File.Exists(publicKeyFilePath))
            await File.WriteAllTextAsync(publicKeyFilePath, publicExportKey);

        return await Task.FromResult(result);
    }
}
