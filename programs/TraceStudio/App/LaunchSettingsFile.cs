/*
 * The root JSON object: a name-keyed map of LaunchProfile entries, a schema reference and shared
 * IisSettings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace App
{
    public class LaunchSettingsFile
    {
        /// <summary>
        /// Keys are profile names. Duplicate names in the JSON are not kept as separate entries.
        /// </summary>
        [JsonProperty("profiles")]
        public Dictionary<string, LaunchProfile> Profiles { get; set; }

        /// <summary>
        /// The explicit name is needed because "$schema" cannot be a C# identifier.
        /// </summary>
        [JsonProperty("$schema")]
        public string Schema { get; set; }

        [JsonProperty("iisSettings")]
        public IisSettings IisSettings { get; set; }
    }
}
