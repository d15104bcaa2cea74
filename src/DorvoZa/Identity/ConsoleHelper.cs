/*
 * Shows a message in a text console and waits for a key press before hiding the console again,
 * using Win32 functions declared through P/Invoke. It attaches to the parent process's console
 * when there is one, and otherwise creates a new console. It then sets the encodings, shows the
 * window, writes the message, blocks on a key, and hides and clears the console.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace DorvoZa.Identity;

internal static class ConsoleHelper
{
    private const int ATTACH_PARENT_PROCESS = -1;

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool AttachConsole(int processId);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool AllocConsole();

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern IntPtr GetConsoleWindow();

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool SetConsoleOutputCP(uint wCodePageID);

    public static void ConsoleMessage(string message)
    {
        // The platform check runs first, so no kernel32 or user32 entry point is called on any
        // other system.
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("The console window API (kernel32/user32) exists only on Windows.");

        IntPtr consoleWindow = GetConsoleWindow();
        // In the Win32 ShowWindow contract, 0 is SW_HIDE, so the window stays hidden while the
        // console is attached and the encodings are changed.
        ShowWindow(consoleWindow, 0);

        // Attach or allocate a new console
        if (!AttachConsole(ATTACH_PARENT_PROCESS))
        {
            AllocConsole();
        }

        // Set the console code page to UTF-8
        SetConsoleOutputCP(65001);
        Console.InputEncoding = Encoding.Unicode;
        Console.OutputEncoding = Encoding.Unicode;
        // 5 is SW_SHOW; the window appears only once it is ready to print.
        ShowWindow(consoleWindow, 5);
        Console.WriteLine($"Output Message: {message}");

        Console.WriteLine("Press any key to close this window . . . ");
        // Passing true stops the pressed key from being echoed, and the method blocks here until a
        // key arrives.
        Console.ReadKey(true);
        ShowWindow(consoleWindow, 0);

        // Clean up the console
        Console.Clear();
    }
}
