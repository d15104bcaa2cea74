namespace DorvoZa.Identity.Model;

/// <summary>What an app cast is generated for (the host binds it from SparkleSettings:AppCast:{Windows|Unix}).</summary>
public class GenerationModel
{
    public string ApplicationVersion { get; set; } = "";
}

/// <summary>The generated app cast, or the icon to send instead of it.</summary>
public class ServerServiceResult
{
    public string? IconPath { get; set; }
    public string AppCastPath { get; set; } = "";
}
