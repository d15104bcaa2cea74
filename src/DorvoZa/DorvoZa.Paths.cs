using System;
using System.IO;

namespace DorvoZa;

public class Paths
{
    private readonly IUCFGInitialiser _init;
    public string AppDataPath { get; }
    public string TempPath { get; }
    public string SecretsPath { get; }
    public string ToolsPath => Path.Combine(AppDataPath, "Tools");

    public Paths(IUCFGInitialiser init)
    {
        _init = init;
        // A null initialiser or a null AppDataPath falls back to the current user's roaming
        // ApplicationData folder.
        var baseAppData = _init?.AppDataPath ?? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        var baseTemp = Path.GetTempPath();

        // Both the data and temp folders are named after this value, so they always share one
        // subfolder name.
        var appName = _init?.AppName ?? "yourapp";
        AppDataPath = Path.Combine(baseAppData, appName);
        TempPath = Path.Combine(baseTemp, appName);
        SecretsPath = Path.Combine(AppDataPath, "Secrets.xml");
    }

    /// <summary>
    /// Only the data and temp folders are created here. The Tools folder and the secrets file are
    /// left to their users.
    /// </summary>
    public void EnsureDirectoriesExist()
    {
        Directory.CreateDirectory(AppDataPath);
        Directory.CreateDirectory(TempPath);
    }
}
