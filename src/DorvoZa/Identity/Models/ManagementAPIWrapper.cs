/*
 * Holds per-instance HTTP client, settings and token fields. Its static fields are shared by every
 * instance: an initialized flag, a one-slot semaphore and a retry counter. The nested
 * GeneralWrapper carries a host, a domain and an enabled flag.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

namespace DorvoZa.Identity.Models
{
    public class ManagementAPIWrapper
    {
        private HttpClient _httpClient = new HttpClient();
        private GeneralWrapper _general = new GeneralWrapper();
        private string? _accessToken;
        private string? _refreshToken;
        private string? _idToken;
        private Exception? _lastError;
        private static bool _initialized;
        /// <summary>
        /// An initial and maximum count of 1 lets only one caller hold it at a time. Being static,
        /// that limit spans all instances.
        /// </summary>
        private static SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
        private static int _retryCount = 0;

        public class GeneralWrapper
        {
            [StringSyntax(StringSyntaxAttribute.Uri)]
            public string Host { get; set; } = "";
            [StringSyntax(StringSyntaxAttribute.Uri)]
            public string Domain { get; set; } = "";
            public bool IsEnabled { get; set; } = false;


            public GeneralWrapper() { }
            public GeneralWrapper(string h, string d, bool b)
            {
                Host = h;
                Domain = d;
                IsEnabled = b;
            }


            /// <summary>
            /// Copies the three values, so later edits to either wrapper leave the other unchanged.
            /// </summary>
            public GeneralWrapper(GeneralWrapper o)
            {
                Host = o.Host;
                Domain = o.Domain;
                IsEnabled = o.IsEnabled;
            }
        }
    }
}
