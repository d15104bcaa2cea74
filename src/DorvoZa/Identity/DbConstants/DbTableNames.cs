/*
 * Gathers table name strings in one place; every constant's value equals its own identifier.
 */
namespace DorvoZa.Identity.DbConstants
{
    /// <summary>
    /// With no access modifier, this top-level class is internal and visible only within its own
    /// assembly.
    /// </summary>
    static class DbTableNames
    {
        public const string AspNetUsers = "AspNetUsers";
    
        public const string Developer = "Developer";
        public const string Company = "Company";
    
        public const string License = "License";
        public const string Subscriptions = "Subscriptions";
    
        public const string Tickets = "Tickets";
        public const string Message = "Message";
        public const string Attachment = "Attachment";
    }
}
