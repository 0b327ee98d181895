/*
 * Describes one named launch entry: command, arguments, working directory, URLs, browser flag and
 * environment variables, each read from a camelCase JSON key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace App
{
    public class LaunchProfile
    {
        [JsonProperty("commandName")]
        public string CommandName { get; set; }

        [JsonProperty("commandLineArgs")]
        public string CommandLineArgs { get; set; }

        [JsonProperty("workingDirectory")]
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// A plain bool, so a missing key reads as false.
        /// </summary>
        [JsonProperty("launchBrowser")]
        public bool LaunchBrowser { get; set; }

        /// <summary>
        /// Variable names map to values. The property is null when the key is absent, so check it
        /// before enumerating.
        /// </summary>
        [JsonProperty("environmentVariables")]
        public Dictionary<string, string> EnvironmentVariables { get; set; }

        /// <summary>
        /// Nullable so that an absent key (null) stays distinct from an explicit false.
        /// </summary>
        [JsonProperty("dotnetRunMessages")]
        public bool? DotnetRunMessages { get; set; }

        [JsonProperty("applicationUrl")]
        public string ApplicationUrl { get; set; }

        [JsonProperty("launchUrl")]
        public string LaunchUrl { get; set; }
    }
}
