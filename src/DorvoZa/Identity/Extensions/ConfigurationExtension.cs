/*
 * Registers request localization options on the builder's services and returns the same builder so
 * calls can be chained. Nine cultures serve both formatting and UI text, neutral English is the
 * default, and a query-string provider is put first in the provider list.
 */
using System.Globalization;
using System.Security.Cryptography;
using DorvoZa.Identity.Options;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Localization;
using Microsoft.Extensions.Options;

namespace DorvoZa.Identity.Extensions
{
    public static partial class ConfigurationExtension
    {
        /// <summary>
        /// Configures the Localization Options for the application.
        /// </summary>
        /// <param name="builder">The WebApplicationBuilder.</param>
        /// <returns>The WebApplicationBuilder.</returns>
        public static WebApplicationBuilder ConfigureLocalizationOptions(this WebApplicationBuilder builder)
        {
            // Order matters: index 0 becomes the default culture.
            var supportedCultures = new[]
            {
                new CultureInfo("en"),
                new CultureInfo("th"),
                new CultureInfo("en-AU"),
                new CultureInfo("en-CA"),
                new CultureInfo("en-GB"),
                new CultureInfo("en-IE"),
                new CultureInfo("en-IN"),
                new CultureInfo("en-NZ"),
                new CultureInfo("en-US"),
            };

            builder.Services.Configure<RequestLocalizationOptions>(options =>
            {
                options.DefaultRequestCulture = new RequestCulture(supportedCultures[0]);
                options.SupportedCultures = supportedCultures;
                options.SupportedUICultures = supportedCultures;
                // Inserting at index 0 makes a query value such as ?culture=th win over the other
                // providers; without one, the next providers are tried.
                options.RequestCultureProviders.Insert(0, new QueryStringRequestCultureProvider());
            });

            return builder;
        }


    }
}
