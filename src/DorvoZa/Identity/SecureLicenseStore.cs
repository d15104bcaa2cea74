/*
 * Wraps a file-backed license store: saving and loading go to FileLicenseStore, and on Windows the
 * saved file's access rules are replaced after each save. Save must write the file first, because
 * the access-rule step reads and rewrites the security of the file at
 * FileLicenseStore.LicenseFilePath. Clear works on that same path directly, granting the current
 * user full control before it deletes the file. Access-rule failures are caught in both paths, so
 * only the file operations themselves decide whether a call succeeds.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;
using DorvoZa.App.Services.Identity;

namespace DorvoZa.Identity
{
    public class SecureLicenseStore : ILicenseStore
    {
        /// <summary>
        /// The wrapped store, always a FileLicenseStore set by the constructor; every read and
        /// write goes through it.
        /// </summary>
        private readonly ILicenseStore _baseStore;

        public SecureLicenseStore()
        {
            _baseStore = new FileLicenseStore();
        }

        public void Save(AuthSession session)
        {
            _baseStore.Save(session);
            
            // The access-rule code uses Windows-only APIs, so on other systems the file keeps
            // whatever permissions the base store gave it.
            if (OperatingSystem.IsWindows())
            {
                SecureContainerFile(FileLicenseStore.LicenseFilePath);
            }
        }
        public AuthSession? Load()
        {
            // No permission handling here; whatever the base store returns, including null, is
            // passed straight through.
            return _baseStore.Load();
        }
        public void Clear()
        {
            // If the file is missing, Clear does nothing at all.
            if (File.Exists(FileLicenseStore.LicenseFilePath))
            {
                // Even before deleting, ensure the user has the rights to delete it.
                if (OperatingSystem.IsWindows())
                {
                    try
                    {
                        var fileInfo = new FileInfo(FileLicenseStore.LicenseFilePath);
                        var fileSecurity = fileInfo.GetAccessControl();
                        var currentUser = WindowsIdentity.GetCurrent().User;
                        if (currentUser != null)
                        {
                            // SetAccessRule replaces any existing allow rule for this user instead
                            // of adding a second one.
                            fileSecurity.SetAccessRule(new FileSystemAccessRule(
                                currentUser,
                                FileSystemRights.FullControl,
                                AccessControlType.Allow));
                            fileInfo.SetAccessControl(fileSecurity);
                        }
                    }
                    catch { /* Ignore ACL failure, just attempt deletion */ }
                }

                // Runs on every platform, whether or not the access-rule step worked; an exception
                // from Delete reaches the caller.
                File.Delete(FileLicenseStore.LicenseFilePath);
            }
        }

        [SupportedOSPlatform("windows")]
        private void SecureContainerFile(string filePath)
        {
            // Every failure here only prints a console warning, so Save still returns normally
            // with the base store's permissions in place.
            try
            {
                var fileInfo = new FileInfo(filePath);
                var fileSecurity = fileInfo.GetAccessControl();

                // 1. Disable Inheritance and explicitly remove inherited rules (e.g. BUILTIN\Users from ProgramData)
                fileSecurity.SetAccessRuleProtection(true, false);

                // 2. Give Current User Explicit Full Control
                var currentUser = WindowsIdentity.GetCurrent().User;
                // With no user SID available, no allow rule is added and only the deny rule below
                // is set explicitly.
                if (currentUser != null)
                {
                    fileSecurity.SetAccessRule(new FileSystemAccessRule(
                        currentUser,
                        FileSystemRights.FullControl,
                        AccessControlType.Allow));
                }

                // 3. Explicit DENY for Members of the Administrators Group (S-1-5-32-544)
                var adminsGroup = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                fileSecurity.SetAccessRule(new FileSystemAccessRule(
                    adminsGroup,
                    FileSystemRights.ReadAndExecute |
                    FileSystemRights.Modify |
                    FileSystemRights.Delete |
                    FileSystemRights.ChangePermissions |
                    FileSystemRights.TakeOwnership |
                    FileSystemRights.Write |
                    FileSystemRights.ReadData,
                    AccessControlType.Deny));

                // Apply back to file
                fileInfo.SetAccessControl(fileSecurity);
            }
            catch (Exception ex)
            {
                // Provide graceful fallback if ACL fails
                Console.WriteLine($"[ACL Warning] Could not apply ACLs to license: {ex.Message}");
            }
        }
    }
}
