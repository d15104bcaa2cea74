using Microsoft.Extensions.Logging;

namespace SYSAFEN.Identity.Authentication;
