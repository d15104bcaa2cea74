using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Constructs an HttpClient based on the requested BB-tuner environment
    /// </summary>
    public class HttpClientFactory
    {
        /// <summary>
        /// Create an HttpClientFactory
        /// </summary>
        /// <param name="Environment">"prod" or "staging"</param>
        /// <param name="UseDiscoCache">Whether the discovery document is cached and stored for a relatively long time. Set to false for temporary environments. Default to true</param>
        /// <exception cref="Exception"></exception>
        public HttpClientFactory(string Environment, bool UseDiscoCache = true)
        {
            this._environment = Environment;
            this._UseDiscoCache = UseDiscoCache;
            // The comparison is case-sensitive, so "Prod" is rejected. The fields are set first,
            // but the throw means no instance with another value is ever returned.
            if (Environment != "prod" && Environment != "staging") throw new Exception("Environment must be either 'prod' or 'staging'");
        }

        /// <summary>
        /// The environment that was passed to the constructor.  Either "prod" or "staging"
        /// </summary>
        public string Environment { get => _environment; }
		string _environment;

        public bool UseDiscoCache { get => _UseDiscoCache; }
		private bool _UseDiscoCache = true;


        /// <summary>
        /// Return an HttpClient that is identical to an instance of IDorvoZaHttpClientIdentity.  Constructor: HttpClientFactory(environment = "prod")
        /// </summary>
        /// <returns>A network client of type HttpClient, specifically configured for some environments of the BB-Tuner system.</returns>
        public HttpClient CreateHttpClient()
        {
            var httpMessageHandler = new HttpClientHandler();

            // Manual means no client certificate is chosen automatically from the certificate
            // store.
            httpMessageHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
            // Only TLS 1.2 is offered; a server that accepts only TLS 1.3 will fail the handshake.
            httpMessageHandler.SslProtocols = System.Security.Authentication.SslProtocols.Tls12;

            if (this.Environment == "prod")
            {
                // This callback replaces default validation: it still requires zero policy errors
                // and also requires that the server certificate's issuer name contain this CA
                // name. A certificate renewed under another issuer is refused.
                httpMessageHandler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {

                    return cert != null && errors == System.Net.Security.SslPolicyErrors.None && cert.Issuer.Contains("CN=GlobalSign RSA OV SSL CA 2018", StringComparison.OrdinalIgnoreCase);

                };
            }

            else if (this.Environment == "staging")
            {
                // Staging accepts only server certificates whose issuer name contains "CN=R11",
                // with no policy errors.
                httpMessageHandler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {

                    return cert != null && errors == System.Net.Security.SslPolicyErrors.None && cert.Issuer.Contains("CN=R11", StringComparison.OrdinalIgnoreCase);

                }; 
            }

            // MessageHandler always holds the handler from the most recent call of either method;
            // every call builds a new one.
            this.MessageHandler = httpMessageHandler;
            // The HttpClient takes ownership of the handler, so disposing the client also disposes
            // the handler that MessageHandler refers to.
            return new HttpClient(httpMessageHandler);

        }

        /// <summary>
        /// Return an IDorvoZaHttpClientIdentity, which is a HttpMessageHandler that is characteristic of an instance of HttpClient that is 
        /// configured for some environments of the BB-Tuner system.
        /// </summary>
        public HttpMessageHandler CreateHttpMessageHandler()
        {
            // These settings and the issuer checks repeat CreateHttpClient and have to be kept in
            // step with it.
            var httpMessageHandler = new HttpClientHandler();

            httpMessageHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
            httpMessageHandler.SslProtocols = System.Security.Authentication.SslProtocols.Tls12;

            if (this.Environment == "prod")
            {
                httpMessageHandler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {

                    return cert != null && errors == System.Net.Security.SslPolicyErrors.None && cert.Issuer.Contains("CN=GlobalSign RSA OV SSL CA 2018", StringComparison.OrdinalIgnoreCase);

                };
            }

            else if (this.Environment == "staging")
            {
                httpMessageHandler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {

                    return cert != null && errors == System.Net.Security.SslPolicyErrors.None && cert.Issuer.Contains("CN=R11", StringComparison.OrdinalIgnoreCase);

                }; 
            }

            this.MessageHandler = httpMessageHandler;
            return httpMessageHandler;

        }


        public HttpMessageHandler? MessageHandler { get; private set; }
    }
}
