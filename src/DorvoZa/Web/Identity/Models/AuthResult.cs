/*
 * Carries the outcome of an authentication step: a success flag, an HTTP status, a message with
 * optional detail, and an optional token. The two factory methods are the intended way to build
 * consistent instances.
 */
using System.Net;

namespace DorvoZa.Web.Identity.Models
{
    public class AuthResult
    {
        public bool IsSuccess { get; init; }
        public HttpStatusCode Status { get; init; }
        public string Message { get; init; }
        public string Detail { get; init; }
        /// <summary>
        /// Token alone uses set, so it can be assigned after construction.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Success always pairs IsSuccess true with status 200 OK.
        /// </summary>
        public static AuthResult Success(string message, string token = null, string detail = null) =>
            new()
            {
                IsSuccess = true,
                Status = HttpStatusCode.OK,
                Message = message,
                Detail = detail,
                Token = token
            };

        /// <summary>
        /// Failure leaves Token null and takes the status from the caller.
        /// </summary>
        public static AuthResult Failure(string message, HttpStatusCode status, string detail = null) =>
            new()
            {
                IsSuccess = false,
                Status = status,
                Message = message,
                Detail = detail
            };
    }
}
