using System.Threading.Tasks;

namespace DorvoZa.Identity;

public interface IFireflyService
{
    /// <summary>
    /// Unpacks a bundled tool and launches it.
    /// </summary>
    public Task ImportAsync();

}
