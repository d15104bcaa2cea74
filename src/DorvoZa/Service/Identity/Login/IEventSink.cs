using System;
using System.Threading.Tasks;

namespace DorvoZa.Service.Identity.Login
{
    /// <summary>Told how a login ended.</summary>
    public interface IEventSink
    {
        void Error(string error, string description);
        void Error(Exception exception, string message);
        Task LoginSuccessful(string accessToken, string? refreshToken);
    }
}
