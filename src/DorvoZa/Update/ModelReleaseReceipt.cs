/*
 * Stores and reloads the committed model release as one file: an 88-byte Base64 signature followed
 * by the signed index bytes. Read verifies the stored index again through ModelReleaseIndex.Verify
 * on every call. Commit writes a temporary copy and moves it over the old file.
 */
using System.IO;
namespace DorvoZa.Update
{
    internal static class ModelReleaseReceipt
    {
        private const string Leaf = "committed-model-release-v2";
        internal static ModelReleaseIndex? Read(string root, UpdateTrust trust)
        {
            try
            {
                using FileStream stream = UpdateFileCustody.Read(
                    Path.Combine(root, Leaf),
                    88 + (256L << 10));
                // The read cap is 88 signature bytes plus 256 KiB (262,144 bytes) of index; a file
                // of 88 bytes or fewer holds no index and is rejected.
                if (stream.Length <= 88)
                {
                    throw new InvalidDataException("Invalid committed model release");
                }
                byte[] signature = new byte[88];
                stream.ReadExactly(signature);
                byte[] bytes = new byte[checked((int)stream.Length - 88)];
                stream.ReadExactly(bytes);
                return ModelReleaseIndex.Verify(bytes,
                    UpdateTrust.Utf8.GetString(signature), trust, null);
            }
            catch (IOException)
                when (!File.Exists(Path.Combine(root, Leaf)))
            {
                // No complete receipt is an empty selector, not corruption.
                return null;
            }
        }

        internal static void Commit(string root, ModelReleaseIndex selected)
        {
            string destination = Path.Combine(root, Leaf);
            string temporary = destination + "." + System.Guid.NewGuid().ToString("N");
            try
            {
                const FileOptions Authority = FileOptions.WriteThrough;
                using (FileStream stream = new(temporary, FileMode.CreateNew,
                    FileAccess.Write, FileShare.None, 4096, Authority))
                {
                    // The signature is decoded and encoded again as standard Base64, so the prefix
                    // has the fixed width that Read splits on; 88 characters is the Base64 length
                    // of 64 bytes.
                    stream.Write(UpdateTrust.Utf8.GetBytes(System.Convert
                        .ToBase64String(UpdateSignature.Decode(
                            selected.Signature, true))));
                    stream.Write(selected.Bytes);
                    // Flush(true) puts the data on disk before the move makes it visible under the
                    // final name.
                    stream.Flush(true);
                }
                File.Move(temporary, destination, true);
            }
            finally
            {
                // The temporary file still exists only if the write or the move failed, so it is
                // removed here rather than left beside the receipt.
                if (File.Exists(temporary)) UpdateFileCustody.DropPartial(temporary);
            }
        }
    }
}
