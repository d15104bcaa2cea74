/*
 * Resolves the current user's Downloads folder path on Windows through the shell32 known-folder
 * API via P/Invoke. On other systems it throws PlatformNotSupportedException before any native
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace DalmeVio
{
        //SHGetKnownFolderPath
        public class KnownFolders
        {
            [DllImport("shell32.dll")]
            static extern int SHGetKnownFolderPath(
                [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
                uint dwFlags,
                IntPtr hToken,
                out string pszPath);

            public static string GetDownloadPath()
            {
                if (!OperatingSystem.IsWindows())
                    throw new PlatformNotSupportedException("The Downloads folder is looked up through shell32, which only Windows has.");
                var rfid = new Guid("374DE290-123F-4565-9164-39C4925E467B");
                // IntPtr.Zero as the token requests the calling user's folder, and the marshaller
                // fills the out string with the path.
                SHGetKnownFolderPath(rfid, (uint)Flags.SIMPLE_IDLIST, IntPtr.Zero, out string folder);
                return folder;
            }

            #region Internal
            /// <summary>
            /// Only SIMPLE_IDLIST is passed by GetDownloadPath; these values are native flag bits
            /// and must match shell32's.
            /// </summary>
            enum Flags : uint
            {
                /// <summary>
                /// Return a SimpleIDList.
                /// </summary>
                SIMPLE_IDLIST = 0x00000100,
                /// <summary>
                /// Do not verify the folder's existence before returning its path.
                /// </summary>
                DONT_VERIFY = 0x00004000,
            }
            #endregion
        }

}
