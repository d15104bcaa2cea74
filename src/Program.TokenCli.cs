using System.CommandLine;
using DorvoZa.Identity.Commands;
using DorvoZa.Identity.Printing;

// Force InvariantCulture so that pre-release version tags such as "v1.0.0-alpha.1"
// are parsed the same way regardless of the system locale (e.g. Turkish casing rules
// map "i" to a dotted capital "İ" instead of ASCII "I").
System.Globalization.CultureInfo.DefaultThreadCurrentCulture   =
System.Globalization.CultureInfo.DefaultThreadCurrentUICulture =
    System.Globalization.CultureInfo.InvariantCulture;

// Every subcommand is registered here; a command left out of this list cannot be reached from the
// command line at all.
var root = new RootCommand("DorvoZa.Identity — Northwind Relay OIDC token CLI")
{
    LoginCommand.Build(),
    LogoutCommand.Build(),
    StatusCommand.Build(),
    TokenCommand.Build(),
    UsersCommand.Build(),
    UserCommand.Build(),
    ClientsCommand.Build(),
    ConfigCommand.Build(),
    ServeCommand.Build(),
    UpdateCommand.Build(),
    CleanupCommand.Build(),
};

// The exit code returned by the invoked command handler becomes the process exit code.
return await root.Parse(args).InvokeAsync();
