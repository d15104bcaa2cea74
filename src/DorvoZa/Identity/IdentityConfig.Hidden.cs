namespace DorvoZa.Identity;

public static partial class IdentityConfig
{
    // The middle part of EncryptionKey, one of the VM's hidden values; reading it throws.
    private static string s_bbk1 => throw F29A8F0A.ProtectedCodeAbsent("IdentityConfig.s_bbk1");
}
