using System.Text.Json.Nodes;

namespace DorvoZa.Core;

/// <summary>
///     Plugin config.json field names and CredentialStore key rotation suffixes.
/// </summary>
public static class AppConfigKeys
{
    /// <summary>
    ///     Plugin root folder name on disk: <c>Cache\\&lt;git-user@hash&gt;.Dorvoza\\&lt;plugin&gt;\\...</c>.
    ///     Runtime values (plugin_r_key, tokens, dependency/open paths) are not stored here.
    /// </summary>
    public const string PluginDir = "plugin";

    /// <summary>
    ///     Token / artifact / runtime workspace root.
    /// </summary>
    public const string PluginWorkDir = "workspaces";

    /// <summary>
    ///     Runtime-only update metadata used by self-update.
    /// </summary>
    public const string PluginBin = PluginDir + "/runtime";

    /// <summary>
    ///     Tokens directory.
    /// </summary>
    public const string PluginTokens = PluginDir + "/tokens";

    /// <summary>
    ///     Generated metrics artifacts.
    /// </summary>
    public const string PluginArtifacts = PluginDir + "/artifacts";

    /// <summary>
    ///     Jira / Atlassian OAuth 2.0 client id.
    /// </summary>
    public const string AtlassianClientId = PluginWorkDir + "/jira_clientid";

    /// <summary>
    ///     Obsolete Jira tokens directory key — removed from <c>config.json</c> (use Credential Store / optional <see cref="MagicRuntimeTokensDirEnv" />).
    /// </summary>
    public const string JiraTokensDir = $"{PluginWorkDir}/tokens";

    /// <summary>
    ///     File name under <see cref="JiraTokensDir" /> for credential fallback.
    /// </summary>
    public const string AtlassianCredentialFile = "credentials.json";

    /// <summary>
    ///     Obsolete paired-browser key path (removed); retained for stale-file migrations only.
    /// </summary>
    public const string PairedBrowserOrigin = $"{PluginWorkDir}/tokens/paired_origin.txt";

    /// <summary>
    ///     Microsoft Graph OAuth 2.0 client id.
    /// </summary>
    public const string MicrosoftClientId = PluginWorkDir + "/odb_clientid";

    /// <summary>
    ///     Generated metrics output directory.
    /// </summary>
    public const string ArtifactsDir = PluginArtifacts;

    /// <summary>
    ///     Credential Store operation used to read/write secrets sent by BBLink.
    /// </summary>
    public const string CredentialStoreSecretOperation = "getSecret";

    /// <summary>
    ///     Placeholder kept in config templates for secrets so that the BBLink Credential Store can
    ///     populate runtime secrets without writing them into the owned config template.
    /// </summary>
    public const string CredentialStoreSecretPlaceholder = "broker_managed";

    /// <summary>
    /// Environment variable for the C# home-root JSON top key (default from <c>%USERPROFILE%</c> when unset).
    /// </summary>
    public const string MagicHomeRootEnv = "DORVOZA_HOME_ROOT";

    /// <summary>
    /// Absolute Git repository or FETCH_HEAD helper tree root for dependency scans (no ancestor search).
    /// </summary>
    public const string MagicWorkspaceRootEnv = "DORVOZA_WORKSPACE_ROOT";

    /// <summary>
    /// If absolute or a valid path under <c>userHomeRoot</c> (<c>ohme\\&lt;pluginDir&gt;\\&lt;AtlassianCredentialFile&gt;</c> when unset), Jira token JSON.
    /// Env maps to config key <c>jiraTokensDir</c>.
    /// </summary>
    public const string MagicRuntimeTokensDirEnv = "DORVOZA_RUNTIME_TOKENS_DIR";

    /// <summary>
    /// Absolute or <c>pluginDir</c>-relative artifacts root; reserved (no artifact writer in BBLink yet); not a default key path.
    /// </summary>
    public const string MagicArtifactsRootEnv = "DORVOZA_ARTIFACTS_ROOT";

    /// <summary>
    /// Reserved humble request JSON path hook; not a default key path (use Add-Path / Get-Path when a file transport exists).
    /// </summary>
    public const string MagicHumbleInEnv = "DORVOZA_HUMBLE_IN_JSON";

    /// <summary>
    /// OPerated humble result JSON path hook; not a default key path.
    /// </summary>
    public const string MagicHumbleOutEnv = "DORVOZA_HUMBLE_OUT_JSON";

    /// <summary>
    /// Atlassian OAuth client id; when unset, stored field <c>atlassian_client_id</c> only.
    /// </summary>
    public const string MagicJiraClientIdEnv = "JIRA_CLIENT_ID";

    /// <summary>
    ///     Non-secret Atlassian/Jira client id received from BBLink as JSON param JiraClientId.
    /// </summary>
    public const string MagicJiraClientIdJsonParam = "JiraClientId";

    /// <summary>
    /// Step-through trace for Jira OAuth configuration (values are never printed — only where they were not/were resolved from).
    /// </summary>
    public const string MagicDorvozaTraceOauthEnv = "DORVOZA_TRACE_OAUTH";

    /// <summary>
    /// When set to <c>1</c>, the C# tool does not open any browsers, does not start an OAuth host, and does not
    /// stall waiting for a browser process or an authorization code. Interactive flows return a clear instruction
    /// to run from your own terminal. This is the required mode for MCP/tool hosts that would otherwise wait for
    /// a browser that never appears.
    /// </summary>
    public const string MagicDorvozaNoBrowserLoginEnv = "DORVOZA_NO_BROWSER_LOGIN";
}
