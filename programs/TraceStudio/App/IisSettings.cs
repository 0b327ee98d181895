/*
 * Carries IIS authentication switches and a nested IisExpressSettings object, each bound to a
 * camelCase JSON key for Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace App
{
    public class IisSettings
    {
        [JsonProperty("windowsAuthentication")]
        public bool WindowsAuthentication { get; set; }

        [JsonProperty("anonymousAuthentication")]
        public bool AnonymousAuthentication { get; set; }

        /// <summary>
        /// Stays null when the JSON omits this key.
        /// </summary>
        [JsonProperty("iisExpress")]
        public IisExpressSettings IisExpress { get; set; }
    }
}
