/*
 * Mutable settings whose property initializers supply the defaults. Values such as the scale "64"
 * and the theme "dark_default" are kept as text, while HistoryLimit and the flags without
 * initializers default to zero and false.
 */
namespace DorvoZa.Models;

public sealed class GlobalSettings
{
    public string ProjectDir { get; set; } = @"C:\Users\Quavivo\Desktop\t1_v10_main\t1_v10_main\proj";

    public string MakeScale { get; set; } = "64";

    public bool AutoBackup { get; set; } = true;

    public bool AutoOpenGenerated { get; set; }

    public int HistoryLimit { get; set; }

    public int ScrollStep { get; set; } = 5;

    public bool MinimizeToTray { get; set; }

    public string UserProfile { get; set; } = "Default";

    public string Theme { get; set; } = "dark_default";

    public string PreferredMapsource { get; set; } = "auto";

    public string Language { get; set; } = "en";
}
