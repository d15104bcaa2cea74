using DorvoZa.Identity.Model;

namespace DorvoZa.Identity.Services;

/// <summary>Serves the update feed: generates the app cast and keeps the public key of each version.</summary>
public interface IServerService
{
    Task<ServerServiceResult> Init(GenerationModel data);
}

/// <summary>Writes the app cast for a version.</summary>
public interface IAppCastGeneratorService
{
    ServerServiceResult Create(GenerationModel data);
}

/// <summary>Makes the signing key pair; the public half comes in its exported (text) form.</summary>
public interface IKeyGeneratorService
{
    (string publicExportKey, string privateExportKey) CreateKey();
}
