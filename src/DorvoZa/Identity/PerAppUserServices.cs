using System.Collections.Generic;

namespace DorvoZa.Identity;

/// <summary>Where the per-app-user folder of an app slug lives.</summary>
public interface IPerAppUserPathLocator
{
    string GetRootFor(string slug);
}

/// <summary>Writes, checks and deletes the WebView2 password-cache script of an app.</summary>
public interface IWebView2PasswordCacheEmitter
{
    void EmitCacheJs(string slug);

    bool Exists(string slug);

    void Delete(string slug);
}

/// <summary>Writes, checks and deletes the WH_*.js helper scripts of an app.</summary>
public interface IWebHelperEmitter
{
    void EmitAllForApp(string slug);

    /// <summary>The names of the expected helper scripts that are not on disk.</summary>
    IReadOnlyList<string> FindMissing(string slug);

    void DeleteAllForApp(string slug);
}

/// <summary>The registry of per-user apps handed to <see cref="PerAppUserLifecycleService"/>; it calls no member yet.</summary>
public class PerUserAppRegistry
{
}

/// <summary>The broker registration handed to <see cref="PerAppUserLifecycleService"/>; it calls no member yet.</summary>
public class DirectBrokerRegistrationService
{
}
