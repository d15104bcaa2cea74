namespace DeployTool;

/// <summary>
/// What the deploy tool's steps share: the loaded release configuration.
/// </summary>
public interface IDeployToolContext
{
    DeployToolConfig Config { get; }
}

public class DeployToolConfig
{
    public string Version { get; set; } = string.Empty;
}
