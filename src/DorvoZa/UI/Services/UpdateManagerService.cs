/*
 * Declares a service whose primary constructor receives the settings service and the identity
 * client.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;

namespace DorvoZa.UI.Services;

public class UpdateManagerService(AppSettingsService settingsService, IdentityClient identityClient)
{
}
