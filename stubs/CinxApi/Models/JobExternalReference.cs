// Replacement for the platform client library's job reference model: not served by any registry; only the members the add-in calls.
using Newtonsoft.Json;

namespace CinxApi.Models
{
    public class JobExternalReference
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
