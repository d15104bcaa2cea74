/*
 * Builds a pair of random tokens and returns the port of the redirect URI through an out
 * parameter.
 */
namespace DorvoZa.Identity;

using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Web;

public class TokenTransferStorage
{
    public string StorageToken { get; private set; } = null!;
    public string TransferToken { get; private set; } = null!;

    
    public static TokenTransferStorage Create(string issuer, string clientId, string redirectUri, out string port)
    {
        using var randomGenerator =  RandomNumberGenerator.Create();

        // Generate a storage token
        byte[] storageTokenBytes = new byte[16];
        // GetNonZeroBytes ensures that no byte is zero, and 16 bytes always encode to a
        // 24-character Base64 string ending in "==".
        randomGenerator.GetNonZeroBytes(storageTokenBytes);
        var storageToken = Convert.ToBase64String(storageTokenBytes);

        // Generate a transfer token
        byte[] transferTokenBytes = new byte[16];
        randomGenerator.GetNonZeroBytes(transferTokenBytes);
        var transferToken = Convert.ToBase64String(transferTokenBytes);

        var uri = new Uri(redirectUri);
         port = uri.Port.ToString();

        return new TokenTransferStorage()
        {
            StorageToken = storageToken,
            TransferToken = transferToken,
        };
    }
}
