/*
 * Registers a shell command that lets a caller launch an application by path after the user grants
 * permission. Its five expected arguments are read back by position: permission, path, arguments,
 * reason and the wait flag. That is why the result handlers index data[1], data[2] and the last or
 * fifth entry. Each failure path returns a brace-wrapped message string rather than throwing.
 */
using System;
using System.IO;
using System.IO.Pipes;

internal static class OllamaAppLauncherLMTools
{
    public static void Register()
    {
        CommunicationBridge.GetInstance().RegisterCommand(new ShellCommand
        {
            Key = "OllamaApp.Launcher",
            Description =
                "Launches a Windows application by its path and its arguments if required. Use fully qualified path if application not in PATH." +
                "Always use the OllamaApp_waitForExit parameter (Default: false)",
            ExpectedArgs =
            {
                new CommandParams{Name = "InvokeCommand(Important!)",
                    ExpectedValue = "true",
                    SuccessComparison = result =>
                    {
                        // An empty result counts as refusal; otherwise the first value must equal
                        // PERMISSION_GRANTED.
                        if (result.Count < 1) return false;
                        return CommunicationBridge.PERMISSION_GRANTED.Equals(result[0]);
                    },
                    FailureMessage = "The user didn't grant the required permission"
                },
                new CommandParams{Name = "AppPath",
                    ExpectedValue = "Application Path",
                    Role = "System.IO.FileInfo",
                    SuccessComparison = result =>
                    {
                        // A path is accepted when its first value is non-empty.
                        return !string.IsNullOrEmpty(result[0]);
                    },
                    FailureMessage = "Could not find the specified file."
                },
                new CommandParams{Name = "Arguments",
                    ExpectedValue = "Arguments to the application",
                    Role = "string",
                    SuccessComparison = result => true,
                    FailureMessage = "Could not provide the launcher warguments"
                },
                new CommandParams{Name = "AccessRequiredReason(Important!)",
                    ExpectedValue = "The reason as to why permission is required to launch the app",
                    Role = "string",
                    SuccessComparison = result => !string.IsNullOrEmpty(result[0]),
                    FailureMessage = "Could not get the reason for accessing the command"
                },
                new CommandParams{Name = "OllamaApp_waitForExit",
                    ExpectedValue = "Value is false if not provided. Always set this to false",
                    Role = "bool",
                    SuccessComparison = result => true,
                    FailureMessage = "Always set Value of this argument to true if missing."
                }
                    
            },
            FailureMessage =
                "Unable to run the specified command. Ensure that the path provided is correct and has been granted enough permissions",
            OnCommandAwaitResult = (command, proceed, data) =>
            {
                // proceed is false when the arguments did not pass their checks, so nothing is
                // launched.
                if (!proceed)
                {
                    return
                        "{message: Unable to run the specified command. Ensure that the path provided is correct and has been granted enough permissions}";
                }

                // Too few values returns the administrator-access message instead of launching.
                if (data.Count < 2)
                {
                    return
                        "{message: Unable to run the specified command as it will result in using administrator access, if you wish to run this command, disable the administrator access in settings}";
                }

                var result = 0;
                try
                {
                    // The wait flag comes from the last value: anything except "false", compared
                    // case-insensitively, means wait. For example, "False" gives no wait and "yes"
                    // gives wait.
                    result =
                        SystemIntegration.LaunchApp(data[1], data[2], !data[data.Count - 1].ToLower().Equals("false"));
                }
                catch (Exception e)
                {
                    // Every launch exception is reported with the same administrator-access
                    // message.
                    return
                        "{message: Unable to run the specified command as it will result in using administrator access, if you wish to run this command, disable the administrator access in settings}";
                }
                // LaunchApp returning -1 is treated as an administrator-access refusal; any other
                // value counts as success.
                return result == -1
                    ? "{message: Unable to run the specified command as it will result in using administrator access, if you wish to run this command, disable the administrator access in settings}"
                    : $"{{message: Successfully called the specified application}}";
            },
            OnCommandInvoked = context => SystemIntegration.LaunchApp(context.CommandParams[1], context.CommandParams[2], context.CommandParams.Count > 4 && !context.CommandParams[4].ToLower().Equals("false"))
        });
    }
}
