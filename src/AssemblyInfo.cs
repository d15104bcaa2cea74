using System.Reflection;
using System.Resources;

[assembly: AssemblyTitle("DorvoZa.Identity")]
[assembly: AssemblyDescription("Minimal OIDC client/server library extracted from AllaVo identity code")]
[assembly: AssemblyProduct("DorvoZa.Identity")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]
[assembly: System.Reflection.AssemblyFileVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DorvoZa.Identity.Tests")]
