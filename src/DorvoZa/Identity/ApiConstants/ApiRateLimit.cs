/*
 * Holds three settable integers for a rate limit, all defaulting to zero.
 */
namespace DorvoZa.Identity.ApiConstants
{
    public class ApiRateLimit
    {
        public int PermitLimit { get; set; }
        public int WindowSeconds { get; set; }
        public int QueueLimit { get; set; }
    }
}
