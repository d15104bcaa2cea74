/*
 * Declares a delegating HTTP handler with an audience, a response-buffering flag and request and
 * response callbacks.
 */
using System.Net.Http;

namespace DorvoZa.Identity;

internal sealed class SignedAuthorityHandler : DelegatingHandler
{
	private string audience;
	private bool bufferResponse;
	private Action<HttpRequestMessage> onRequest;
	private Action<HttpRequestMessage, HttpResponseMessage> onResponse;
}
