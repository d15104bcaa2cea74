using System.IO.Compression;
using System.Security.Cryptography;
using NetSparkle;
using NetSparkle.Configuration;
using NetSparkle.Enums;

namespace SYSAFEN.Identity.Authentication;
