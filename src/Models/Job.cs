using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    /// <summary>
    /// A platform job as the add-in creates and reads it.
    /// </summary>
    public class Job
    {
        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }
        [JsonProperty("number")]
        public string number { get; set; }
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("status")]
        public string status { get; set; }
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
