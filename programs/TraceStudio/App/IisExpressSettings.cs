/*
 * Holds an IIS Express application URL and SSL port, bound to camelCase JSON keys through
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;

namespace App
{
    public class IisExpressSettings
    {
        [JsonProperty("applicationUrl")]
        public string ApplicationUrl { get; set; }

        [JsonProperty("sslPort")]
        public int SslPort { get; set; }
    }
}
