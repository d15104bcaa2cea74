/*
 * Declares the request bodies for creating and updating an app server entry, checked by
 * data-annotation validation. The outer class adds no members and only groups the two request
 * types.
 */
using System.ComponentModel.DataAnnotations;

namespace DorvoZa.Web.Identity.Models
{
    public class ServerModels
    {
        /// <summary>
        /// Name and Url are required; the other string fields only have maximum lengths, so null or
        /// omitted values pass.
        /// </summary>
        public class CreateAppServerRequest
        {
            [Required]
            [MinLength(2)]
            public string Name { get; set; }

            [Required] 
            [Url]
            public string Url { get; set; }

            [StringLength(200)]
            public string Description { get; set; }

            [StringLength(100)]
            public string Location { get; set; }

            [StringLength(100)]
            public string OwnerName { get; set; }

            [StringLength(50)]
            public string IPPort { get; set; }

            /// <summary>
            /// ServerCategory has no annotation, so any value, including null, passes validation.
            /// </summary>
            public string ServerCategory  { get; set; }
        }
        
        /// <summary>
        /// Repeats the create fields and adds OwnerContact, AlertEmail and IsEnabled.
        /// </summary>
        public class UpdateAppServerRequest
        {
            [Required]
            [MinLength(2)]
            public string Name { get; set; }

            [Required] 
            [Url]
            public string Url { get; set; }

            [StringLength(200)]
            public string Description { get; set; }

            [StringLength(100)]
            public string Location { get; set; }

            [StringLength(100)]
            public string OwnerName { get; set; }
            
            [StringLength(100)]
            public string OwnerContact { get; set; }
            
            /// <summary>
            /// AlertEmail has no format or length check.
            /// </summary>
            public string? AlertEmail { get; set; }

            [StringLength(50)]
            public string? IPPort { get; set; }
            /// <summary>
            /// IsEnabled is a non-nullable bool, so it stays false unless a value is set.
            /// </summary>
            public bool IsEnabled { get; set; }
            public string ServerCategory  { get; set; }
        }
    }
}
