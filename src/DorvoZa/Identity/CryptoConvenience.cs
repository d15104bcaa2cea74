using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Utilities for cryptography
    /// </summary>
    sealed class CryptoConvenience
    {


        /// <summary>
        /// If the bytes of a byte array are attached onto the end of another byte array, return a new array containing just the original first array. 
        /// This is possible because a byte array always has a known constant length.
        /// The repeat constants are there to account for byte alignment concerns.
        /// </summary>
        public static byte[] HalveByteArray(byte[] value, int length)
        {
            if (value.Length < length)
                throw new IndexOutOfRangeException("The starting array length exceeds the requested length of the returned array.");


            // Remember that the value.Length may not equal length.  The caller has a requirement that the part of the array it wants lie in the first [length] number of bytes of the original.
            return value[0..length];
        }



        /// <summary>
        /// Reads the JWT decryption key from a file, or else from an embedded resource of the entry assembly.
        /// </summary>
        /// <exception cref="Exception"></exception>
        /// <exception cref="ArgumentException"></exception>
        public static Stream? ReadKeyStreamFromBinary(string assemblyLocation, string certificatePath)
        {
            byte[] certKeyData;

            if (File.Exists(assemblyLocation + certificatePath))
            {
                // The certificate can reside in a file and loaded from there
                certKeyData = File.ReadAllBytes(assemblyLocation + certificatePath);
                return new MemoryStream(certKeyData);
            }
            else
            {
                // Or as an embedded resource if it's stored inside the library.

                System.Reflection.Assembly? myAssembly = System.Reflection.Assembly.GetEntryAssembly();
                if (myAssembly == null) throw new Exception("Error not finding compiled assembly calling for JWT decryption certificate");

                Stream? keyFileStream = myAssembly.GetManifestResourceStream("DorvoZa.IDclient.JwtCert.key");
                if(keyFileStream is not null)
                    return keyFileStream;

                throw new ArgumentException("JWT decryption certificate missing in assembly:" + assemblyLocation + certificatePath);

            }
        }


        public static X509Certificate2 ReadKeyBinary(string assemblyLocation)
        {
            if(!Directory.Exists(Path.GetDirectoryName(assemblyLocation)))
                throw new Exception("Directory containing private_key.jwt argument does not exist.");

                System.Reflection.Assembly? myAssembly = System.Reflection.Assembly.GetEntryAssembly();
                if (myAssembly == null) throw new Exception("Error not finding compiled assembly calling for JWT decryption certificate");

                try
                {
                    System.Reflection.Assembly? asm = System.Reflection.Assembly.GetEntryAssembly();
                    if(asm is not null)
                    {
                        string privateKeyAssyPath = System.IO.Path.Combine(Path.GetDirectoryName(asm.Location)!, assemblyLocation);

                        var X509WithoutKey = new X509Certificate2(privateKeyAssyPath);   // Important! "The private key passed in is invalid. (An error occurred while loading the key from the certificate key file) Path private"
                        RSA prk = RSA.Create(); // We must do this because this overload ignores the X509 and ... apparently uses the PFX
                        prk.ImportFromPem(File.ReadAllText(privateKeyAssyPath)); // the key block of the same PEM file
                        return X509Certificate2.CreateFromPem(X509WithoutKey.ExportCertificatePem(), prk.ExportPkcs8PrivateKeyPem());
                    }




                    throw new ArgumentException("Error not finding assembly for JWT decryption certificate");
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(ex.Message + " .. constructing JWT decryption certificate from assembly " + assemblyLocation + " with certificate at location [" + assemblyLocation + "]");
                }

        }
    }
}
