using NetSparkleUpdater.Enums;

namespace SYSAFEN.Identity.Service.Util;

public class NetSparkleUtil
{
    /// <summary>
    /// Every mode except DeployAndRun gets /NR, so the installer does not relaunch the app.
    /// </summary>
    public static string DetermineInstallerArguments(InstallModes InstallMode)
    {
        string args;

        switch (InstallMode)
        {
            case InstallModes.DeployAndRun:
                // /S for silent install
                // /R to relaunch the app after the install
                args = "/S /R";
                break;
            default:
                // /S for silent install
                args = "/S /NR";
                break;
        }

        return args;
    }
}
