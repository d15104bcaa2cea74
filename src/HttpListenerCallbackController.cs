using System.Net;

public class HttpListenerCallbackController {

    private readonly HttpListener _httpListener;
    HttpListenerCallbackController(HttpListener httpListener) {
        _httpListener = httpListener;

    }

    /// <summary>
	/// The base URI that HttpListener will use to listen for responses, with HTTP.
	/// </summary>
	private string UriBase => (ListenerPrefix ?? "http://127.0.0.1:" + Port + "/");

	/// <summary>
	/// The local loopback address.
	/// </summary>
	private const string DefaultLocalAddress = "127.0.0.1";


    /// <summary>
    /// This value is shared by every instance. An instance uses it only while its own Port is
    /// unset.
    /// </summary>
    static int _port = 28771;
	/// <summary>
	/// The first port number we'll try, if none is specified by our caller (e.g. via property initialization).
	/// </summary>
	public static int DefaultPort {
		get {
			return _port;
		}
		set {
			_port = value;
		}
	}
	int? _port2;
	/// <summary>
	/// The port number we'll attempt to bind.
	/// </summary>
	/// <value>The port.</value>
	public int Port
	{
		get {
			return _port2 ?? DefaultPort;
		}
		// Accepted values are 1025 through 65535. A rejected value leaves the previous port in
		// place.
		set {
			// validate
			if (value <= 1024) {
				throw new ArgumentOutOfRangeException ("value", "Port number must be above 1024");
			} else if (value > UInt16.MaxValue) {
				throw new ArgumentOutOfRangeException ("value", $"Port number must not be more than 16-bit unsigned integer maximum value ({UInt16.MaxValue})");
			}
			_port2 = value;
		}
	}

    	/// <summary>
	/// Path part of the redirect URI.
	/// </summary>
	public string Path { get; set; }

        /// <summary>
	/// Gets or sets the listener prefix. Used as the URI base when starting the server.
	/// If <c>null</c>, a prefix formatted according to <see cref="DefaultLocalAddress"/> and <see cref="Port"/> is used.
	/// </summary>
	/// <value>The listener prefix.</value>
	public string ListenerPrefix { get; set; }
}
