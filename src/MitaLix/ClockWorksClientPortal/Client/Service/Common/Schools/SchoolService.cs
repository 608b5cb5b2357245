/*
 * Fetches the school list from the portal API.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools;
using MitaLix.ClockWorksClientPortal.Entity.Common.Schools;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Schools
{
    public class SchoolService : ISchoolService
    {
        private readonly HttpClient _http;
        private readonly JsonSerializerSettings _jsonSettings;

        public SchoolService(HttpClient http, JsonSerializerSettings jsonSettings)
        {
            _http = http;
            _jsonSettings = jsonSettings;
        }

        public async Task<List<SchoolModel>> GetSchoolsAsync()
        {
            // The body is parsed whatever the status code, so the result depends only on what the
            // API sends back.
            return await (await _http.GetAsync("api/schools")).ReadJsonAsync<List<SchoolModel>>(_jsonSettings);
        }
    }
}
