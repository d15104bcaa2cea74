/*
 * Holds a character's identity and corporation and alliance data as plain settable properties.
 * Strings start empty rather than null, and numeric IDs start at zero until set.
 */
namespace DorvoZa.Identity.Models
{
    public class CharacterInfo
    {
        public string Name { get; set; } = string.Empty;

        public long CharacterID { get; set; }
        /// <summary>
        /// Create fills this from the third part of the subject, and GetCharacterIDFromKey parses
        /// it as a long.
        /// </summary>
        public string CharacterKey { get; set; } = string.Empty;
        public string GUID { get; set; } = string.Empty;

        public long CorporationID { get; set; }
        public long CorpHQSystemID { get; set; }
        public long CorpCeoID { get; set; }
        public string CeoName { get; set; } = string.Empty;
        public long CorpGroupID { get; set; }


        public long AllianceID { get; set; }

        public long AllianceGroupID { get; set; }

        public string ClientID { get; set; } = string.Empty;

        public string Owner { get; set; } = string.Empty;
    }
}
