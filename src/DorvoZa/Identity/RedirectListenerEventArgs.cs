using System;
using System.Linq;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Built in one of two shapes: with an authorization code (URL null, host and path empty, port
    /// 0), or with request details (code null, URL assembled from host, port and path).
    /// </summary>
    public class RedirectListenerEventArgs
    {
        internal RedirectListenerEventArgs(string authorizationCode)
        {
            this._authorizationCode = authorizationCode ?? string.Empty;
            this._authenticated     = true;
            this._hostName          = string.Empty;
            this._pathAndQuery      = string.Empty;
            this._port              = 0;
            this._isHttps           = false;
            this._URL               = null;
        }

        /// <summary>
        /// Create an instance of the RedirectListenerEventArgs class
        /// </summary>
        /// <param name="HostName">A hostname such as "www.host.example" </param>
        /// <param name="Port">A number from 1-65,535; typically either 80 or something over 1024.</param>
        /// <param name="pathAndQuery">A path and query; the path is anything that will come after "host.example/" and the query is anything that follows "host.example/path?q="</param>
        /// <param name="isHttps">A boolean that should indicate whether the url specifies "https://" or just "http://"</param>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        internal RedirectListenerEventArgs(string HostName, string? pathAndQuery = null, int? Port = null, bool isHttps = false)
        {
            _authorizationCode  = null;
            _URL                = null;
            _authenticated      = false;
            string url          = string.Empty;
            _isHttps            = isHttps;
            _pathAndQuery       = pathAndQuery == null ? "" : pathAndQuery;
            _hostName           = HostName;
            _port               = Port == null ? 80 : (int)Port;

            // A host name is required; null or empty throws before any URL is built.
            if (string.IsNullOrEmpty(this.HostName))
                throw new ArgumentException("Host name is missing in RedirectListenerEventArgs constructor");

            url = isHttps ? "https" : "http";

            if (string.IsNullOrEmpty(this.port.ToString()))
                url += "://" + this.HostName;
            else
                url += "://" + this.HostName + ":" + port;

            // PathAndQuery is appended as given, so it must start with "/" to form a valid URL.
            url = url + (string.IsNullOrEmpty(this.PathAndQuery) ? "" : this.PathAndQuery);

            if (string.IsNullOrEmpty(url))
                throw new InvalidOperationException("Url is empty in RedirectListenerEventArgs constructor");
            
            this.URL = url;


        }

        string? _authorizationCode;
        string? _URL;
        string _hostName;
        string _pathAndQuery;
        int _port;
        bool _isHttps;
        bool _authenticated;

        /// <summary>
        /// Is the authorization code, as found in URL.  May be null if the web request captured did not have any authentication code.
        /// </summary>
        public string? AuthorizationCode
        {
            get => _authorizationCode;
        }

        /// <summary>
        /// Is the URL that produced the RedirectListenerEventArgs.  
        /// This may be for an authentication URL or not (if the app is monitoring for authentication, 
        /// but has encountered some other URL at a RedirectUri
        /// </summary>
        public string? URL
        {
            get => _URL;
            private set => _URL = value;
        }

        public string HostName
        {
            get => _hostName;
            private set => _hostName = value;
        }

        public string PathAndQuery
        {
            get => _pathAndQuery;
            private set => _pathAndQuery = value;
        }

        public int port
        {
            get => _port;
            private set => _port = value;
        }

        public bool isHttps
        {
            get => _isHttps;
            private set => _isHttps = value;
        }


    }
}
