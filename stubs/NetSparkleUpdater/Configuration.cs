// Stands in for the NetSparkleUpdater library (not served on NuGet): the updater's configuration (the
// installed version it compares app cast items against) and the accessor that reads an assembly's file
// version. Written from the calls of the signed update engine (src/DorvoZa/Update).
using System.Diagnostics;
using System.IO;

namespace NetSparkleUpdater.AssemblyAccessors
{
    /// <summary>Reads version information from the file of an assembly, without loading it.</summary>
    public class AssemblyDiagnosticsAccessor
    {
        public AssemblyDiagnosticsAccessor(string? assemblyPath)
        {
            FileVersionInfo = FileVersionInfo.GetVersionInfo(Path.GetFullPath(assemblyPath ?? Environment.ProcessPath!));
        }

        public FileVersionInfo FileVersionInfo { get; }
    }
}

namespace NetSparkleUpdater.Configurations
{
    using NetSparkleUpdater.AssemblyAccessors;

    public abstract class Configuration
    {
        protected Configuration(AssemblyDiagnosticsAccessor assemblyAccessor)
        {
            InstalledVersion = assemblyAccessor.FileVersionInfo.FileVersion ?? "";
        }

        /// <summary>Version of the installed app; app cast items are compared against it.</summary>
        public string InstalledVersion { get; protected set; }
    }

    public class DefaultConfiguration : Configuration
    {
        public DefaultConfiguration(AssemblyDiagnosticsAccessor assemblyAccessor) : base(assemblyAccessor)
        {
        }
    }
}
