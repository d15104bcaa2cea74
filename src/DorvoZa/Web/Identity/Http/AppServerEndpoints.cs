/*
 * Adds browser-side script to an HTML response string that reloads the page whenever a popstate
 * event fires, such as on Back or Forward navigation.
 */
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Web.Identity.Http
{
    public static class AppServerEndpoints
    {
        public static string InjectRedirectScript(this string response, HttpContext context)
        {
            var backButton = @"<script>
                                window.addEventListener('popstate', function (event) {
                                    window.location.reload();
                                });
                            </script>";
            // Replace puts the script before every "</body>"; with no closing body tag, it is
            // appended to the end.
            return response.Contains("</body>")
                ? response.Replace("</body>", backButton + "</body>")
                : response + backButton;
        }
    }
}
