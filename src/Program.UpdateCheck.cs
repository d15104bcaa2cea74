using DorvoZa.Identity;

// The only startup step is checking for a newer version.
await new AppUpdater().CheckForNewVersionAsync();
