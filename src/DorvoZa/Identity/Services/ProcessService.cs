using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace DorvoZa.Identity.Services;

public class ProcessService
{
    public void ExtractResource(string resourceName, string outputPath, bool overwrite = false)
    {
        var assembly = Assembly.GetExecutingAssembly();

        using var stream = assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
            throw new InvalidOperationException($"Resource '{resourceName}' not found.");

        // The folder is created even when an existing file is kept and nothing gets written.
        Directory.CreateDirectory(Path.GetDirectoryName(outputPath)!);

        // An existing file is left untouched unless overwrite is set. When set, File.Create
        // truncates it.
        if (File.Exists(outputPath) && !overwrite)
            return;

        using var fileStream = File.Create(outputPath);
        stream.CopyTo(fileStream);
    }

}
