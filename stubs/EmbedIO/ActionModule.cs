// Stand-in for the EmbedIO web server library (not served on NuGet here): the action module, its
// request context and the session lookup, with only the members DorvoZa.Identity's modules use.
// There is no EmbedIO WebServer: whoever hosts a module hands each request to HandleRequestAsync.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EmbedIO
{
    public enum HttpVerbs
    {
        Any,
        Get,
        Post,
    }

    public interface IHttpRequest
    {
        Uri Url { get; }
    }

    public interface IHttpContext
    {
        IHttpRequest Request { get; }

        /// <summary>The values kept for this client's session.</summary>
        IDictionary<string, object> Session { get; }
    }

    public delegate Task RequestHandlerCallback(IHttpContext context);

    /// <summary>A module that answers the requests under <see cref="BaseRoute"/> with one handler.</summary>
    public class ActionModule
    {
        private readonly RequestHandlerCallback _handler;

        public ActionModule(string baseRoute, HttpVerbs verb, RequestHandlerCallback handler)
        {
            BaseRoute = baseRoute;
            _handler = handler;
        }

        public string BaseRoute { get; }

        /// <summary>What the server does with a request under <see cref="BaseRoute"/>.</summary>
        public Task HandleRequestAsync(IHttpContext context) => _handler(context);
    }
}

namespace EmbedIO.Utilities
{
    public static class SessionExtensions
    {
        /// <summary>The session value under <paramref name="name"/>, or default when there is none.</summary>
        public static T? GetSessionProperty<T>(this IHttpContext context, string name) =>
            context.Session.TryGetValue(name, out var value) && value is T typed ? typed : default;
    }
}
