namespace SYSAFEN
{
    /// <summary>Names shared by the SYSAFEN programs.</summary>
    public static class SYSAFEN
    {
        /// <summary>The identity client's folder under the roaming data folder.</summary>
        public const string IDENTITY = "Identity";
    }
}
