using System.IO.Compression;
using System.Security.Cryptography;

namespace SYSAFEN.Identity.Authentication;
