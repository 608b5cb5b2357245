using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MitaLix.ClockWorksClientPortal.Client.Service
{
    /// <summary>
    /// JSON calls to the portal's API with the serializer settings that Program registers.
    /// </summary>
    internal static class HttpClientJsonExtensions
    {
        /// <summary>
        /// Posts the body as JSON; a token, when given, goes along as the bearer token.
        /// </summary>
        public static Task<HttpResponseMessage> PostJsonAsync(this HttpClient http, string url, object body, JsonSerializerSettings settings, string token = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body, settings), Encoding.UTF8, "application/json")
            };
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return http.SendAsync(request);
        }

        public static async Task<T> ReadJsonAsync<T>(this HttpResponseMessage response, JsonSerializerSettings settings)
        {
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), settings);
        }
    }
}
