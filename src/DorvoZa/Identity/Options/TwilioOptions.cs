namespace DorvoZa.Identity.Options
{
    /// <summary>
    /// Account and sender number for the SMS provider; bound from the "Twilio" section.
    /// </summary>
    public class TwilioOptions
    {
        public string AccountSid { get; set; } = string.Empty;
        public string AuthToken { get; set; } = string.Empty;
        public string FromNumber { get; set; } = string.Empty;
        /// <summary>
        /// Address of the messaging REST API (without the version path).
        /// </summary>
        public string ApiBaseUrl { get; set; } = "https://api.twilio.com";
    }
}
