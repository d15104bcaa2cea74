namespace SYSAFEN.Identity.Service.Constant;

public static class Constants
{
    public static class File
    {
        /// <summary>The update description JsonUtil writes.</summary>
        public const string UpdateJSON = "update.json";
    }
}
