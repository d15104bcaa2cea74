/*
 * Contract for turning text into ciphertext strings and back.
 */
namespace BravoNo.Identity.Server.Encryption;

public interface IEncryptor
{
    public string Encrypt(string plaintext);
    public string? Decrypt(string ciphertext);
}
