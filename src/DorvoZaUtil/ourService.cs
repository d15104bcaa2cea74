using System.Net.Http;

namespace DorvoZaUtil;

//Shared back end connection pieces for every site's DorvoZa.Identity.ourService.
public static class ourService
{
    // One HttpClient for the whole process.
    public static HttpClient SharedHttpClient { get; } = new();
}
