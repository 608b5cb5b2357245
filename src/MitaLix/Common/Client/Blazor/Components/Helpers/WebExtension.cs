using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;

namespace MitaLix.Common.Client.Blazor.Components.Helpers
{
    /// <summary>
    /// Reads the current address's query string. Values are percent-decoded as
    /// Uri.UnescapeDataString does, so a literal '+' (as in base64 text) stays '+'.
    /// </summary>
    public static class WebExtension
    {
        /// <summary>
        /// The first value of the named parameter (names match without regard to case), or null.
        /// </summary>
        public static string GetQueryStringParameter(this NavigationManager navManager, string name)
        {
            return GetQueryStringParameters(navManager, new[] { name }).FirstOrDefault()?.Value;
        }

        /// <summary>
        /// The first occurrence of each of the named parameters that the query holds.
        /// </summary>
        public static List<QueryStringParameter> GetQueryStringParameters(this NavigationManager navManager, IEnumerable<string> names)
        {
            var result = new List<QueryStringParameter>();
            string query = new Uri(navManager.Uri).Query.TrimStart('?');
            foreach (string part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equalIndex = part.IndexOf('=');
                string name = Uri.UnescapeDataString(equalIndex < 0 ? part : part.Substring(0, equalIndex));
                string wanted = names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                if (wanted == null || result.Any(g => g.Name == wanted)) continue;
                result.Add(new QueryStringParameter(wanted, equalIndex < 0 ? "" : Uri.UnescapeDataString(part.Substring(equalIndex + 1))));
            }
            return result;
        }

        /// <summary>
        /// Where to go after signing in: the redirectUri parameter, or "/" when it is missing or empty.
        /// </summary>
        public static string GetLoginRedirectUri(this NavigationManager navManager)
        {
            string redirectUri = GetQueryStringParameter(navManager, "redirectUri");
            return string.IsNullOrEmpty(redirectUri) ? "/" : redirectUri;
        }

        public static string GetQueryStringParameterString(this IEnumerable<QueryStringParameter> parameters, string name)
        {
            return parameters.FirstOrDefault(g => g.Name == name)?.Value;
        }

        public static int GetQueryStringParameterInt(this IEnumerable<QueryStringParameter> parameters, string name)
        {
            return int.TryParse(GetQueryStringParameterString(parameters, name), out int value) ? value : 0;
        }

        public static bool GetQueryStringParameterBool(this IEnumerable<QueryStringParameter> parameters, string name)
        {
            return bool.TryParse(GetQueryStringParameterString(parameters, name), out bool value) && value;
        }
    }
}
