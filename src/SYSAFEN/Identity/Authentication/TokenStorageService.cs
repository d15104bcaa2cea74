using System.Security.Cryptography;
using System.Text.Json;

namespace SYSAFEN.Identity.Authentication;
