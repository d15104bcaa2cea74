using System.Security.Cryptography;

namespace DorvoZa.Identity.Services
{
    public partial class UserCryptographyAlgorithmServices
    {

    }
}
