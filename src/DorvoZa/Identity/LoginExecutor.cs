/*
 * Serves sign-in results over a single named pipe in an endless loop, one client at a time. Each
 * pass builds a fresh IdentityApplication, waits for a client, runs the sign-in and writes a JSON
 * reply, then disconnects and closes the app before the next pass.
 */
using System.IO.Pipes;
using System.Text.Json;

namespace DorvoZa.Identity;

public class LoginExecutor
{
    public static async Task StartAsync(string identityServerUrl)
    {
        Uri uri = new(identityServerUrl);
        // One pipe instance is created here and reused for every client.
        NamedPipeServerStream pipe = new("DorvoZaIdentity",

                                           PipeDirection.InOut,

                                           1,

                                           PipeTransmissionMode.Byte,

                                           PipeOptions.Asynchronous);
        while (true)
        {
            IdentityApplication authApp = new(
                new()
                {
                    Url = uri,

                    RedirectUri = $"{uri}callback",
                    ClientId = "<client-id>",
                    Scope = "openid profile"
                });

            // Accept a client connection
            await pipe.WaitForConnectionAsync();
            byte[] accessToken;
            try
            {
                accessToken = await authApp.StartAsync();
                // System.Text.Json writes the token bytes as a base64 string.
                string body = JsonSerializer.Serialize(new { success = true, accessToken = accessToken });
                await pipe.WriteAsync(body.ToUTF16Bytes());

                await pipe.FlushAsync();
            }
            catch (Exception exc)
            {
                Quality.CLog.WriteLine($"\nInner Auth\n"+exc);
                string body = JsonSerializer.Serialize(new { success = false, message = exc.Message });
                // Only an IOException from this write is caught and logged, so the loop keeps
                // serving.
                try
                {
                    await pipe.WriteAsync(body.ToUTF16Bytes());

                    await pipe.FlushAsync();
                }
                catch (IOException ioExc)
                {
                    Quality.CLog.WriteLine($"\nInner Auth\n"+ioExc);
                }
            }
            finally
            {
                // Disconnecting is needed before the same pipe can wait for the next client.
                pipe.Disconnect();
                authApp.Close();
            }
        }
    }
}
