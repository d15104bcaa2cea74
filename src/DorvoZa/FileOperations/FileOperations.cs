using System.Diagnostics;

namespace DorvoZa.FileOperations;

public class FileOperations
{
    /// <summary>Opens the file with the program the system associates with it.</summary>
    public void OpenFile(string? directory, string fileName) =>
        Process.Start(new ProcessStartInfo(Path.Combine(directory ?? "", fileName)) { UseShellExecute = true });
}
