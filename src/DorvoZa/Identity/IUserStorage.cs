/*
 * Declares asynchronous storage for one credential and one user identity, each read or saved
 * separately.
 */
using System.Threading.Tasks;

namespace DorvoZa.Identity;

public interface IUserStorage
{
    ValueTask<StoredUserCredential?> GetCredential();
    ValueTask<StoredUserId?> GetUserId();
    ValueTask SaveCredential(StoredUserCredential? credential);
    ValueTask SaveUserId(StoredUserId? userId);
}
