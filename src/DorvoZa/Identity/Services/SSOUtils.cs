/*
 * Static helpers for the sign-in flow: choosing a browser executable from the Windows http URL
 * association, resizing bitmaps with high-quality sampling, and cleaning a label and centring it
 * to a fixed width. The methods share no state and can be called in any order.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;

namespace DorvoZa.Identity.Services;
public class SSOUtils
{
    /// <summary>
    /// Returns a bare file name rather than a path, so launching it relies on the system resolving
    /// that name; the result is Edge off Windows, when the key is absent, or for any ProgID not
    /// listed below.
    /// </summary>
    public static string Browser()
    {
        using RegistryKey? userChoiceKey = !OperatingSystem.IsWindows() ? null : Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice");

        string selection = "msedge";

        if (userChoiceKey != null)
        {
            object? progIdValue = userChoiceKey.GetValue("Progid");

            // This one ProgID maps straight to Edge.
            if (progIdValue is string ProgID && ProgID == "AppXq0fevzme2pys62n3e0fbqa7peapykr8v")
            {
                return "msedge.exe";
            }
            else
            {
                // Select a command depend to the browser type retrieved from the registry
                switch ((string?)progIdValue)
                {
                    case "FirefoxURL":
                        selection = "firefox";
                        break;
                    case "ChromeHTML":
                        selection = "chrome";
                        break;
                    case "OperaStable":
                        selection = "opera";
                        break;
                    case "SafariURL":
                        selection = "safari";
                        break;
                }
            }
        }
        return $"{selection}.exe";
    }

    /// <summary>
    /// Draws the whole source into a new 32-bit ARGB bitmap of the requested size and keeps the
    /// source DPI; the caller owns and must dispose the result. It throws below Windows version 6.1
    /// and on other platforms.
    /// </summary>
    public static Bitmap ResizeImage(Bitmap image, int width, int height)
    {
        if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1)) throw new PlatformNotSupportedException("System.Drawing is Windows-only.");
        Rectangle destRect = new(0, 0, width, height);
        Bitmap destImage = new(width, height, PixelFormat.Format32bppArgb);
        destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

        using (Graphics graphics = Graphics.FromImage(destImage))
        {
            // SourceCopy overwrites destination pixels, alpha included, instead of blending them
            // with the new bitmap's transparent background.
            graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            using (ImageAttributes wrapMode = new())
            {
                // Mirrored tiling gives the bicubic filter real pixels beyond the source edges,
                // which avoids a faint dark or transparent border on the result.
                wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
            }
        }

        return destImage;
    }


    /// <summary>
    /// Strips every square bracket and any leading or trailing spaces, then pads the text or crops
    /// it to totalLength around its centre.
    /// </summary>
    public static string ClearAndCenter(string input, int totalLength = 25)
    {
        string result = input.Replace("[", "").Replace("]", "").Trim(' ');

        if (result.Length == totalLength)
            return result;

        if (result.Length < totalLength)
        {
            int totalPadding = totalLength - result.Length;
            // Odd padding puts the extra space on the right: "ab" at 25 gets 11 spaces on the left
            // and 12 on the right.
            int leftPadding = totalPadding / 2;

            string leftPadded = result.PadLeft(result.Length + leftPadding);
            return leftPadded.PadRight(totalLength);
        }

        // Longer text keeps its middle: 30 characters at 25 gives start 2, which keeps indices 2
        // to 26.
        int start = (result.Length - totalLength) / 2;
        int end = start + totalLength;

        return result[start..(end > result.Length ? result.Length : end)];
    }

}
