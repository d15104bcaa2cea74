using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;

public partial class F29A8F0A
{
}
