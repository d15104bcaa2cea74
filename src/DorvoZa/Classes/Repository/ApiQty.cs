/*
 * Asks a web API for an integer count for a named table and returns the parsed JSON number.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace DorvoZa.Classes.Repository
{
    public class ApiQty
    {
        private readonly HttpClient _http;
        private readonly string ApiUrl;

        public ApiQty(HttpClient http, string url)
        {
            _http = http;
            ApiUrl = url;
        }

        /// <summary>
        /// A non-success status or a body that isn't an integer makes the awaited call throw.
        /// </summary>
        public async Task<int> QtyTable(string table) => await _http.GetFromJsonAsync<int>(ApiUrl + $"/api/Qty/{table}");
    }
}
