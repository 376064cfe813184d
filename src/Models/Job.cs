/*
 * Plain data classes that Newtonsoft.Json maps to and from a job's JSON: its number, name,
 * description and status, plus a list of external references, each holding a type, description and
 * value.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class Job
    {
        [JsonProperty("number")]
        public string number { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("status")]
        public string status { get; set; }

        /// <summary>
        /// Stays null when the JSON has no external_references key, since Json.NET then leaves the
        /// property unset.
        /// </summary>
        [JsonProperty("external_references")]
        public List<JobExternalReference> external_references { get; set; }
    }

    public class JobExternalReference
    {
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("value")]
        public string value { get; set; }
    }
}
