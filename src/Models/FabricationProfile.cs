/*
 * Describes one fabrication profile from JSON: its name, description, reference and cinx_guid
 * identifier, plus items, an integer count that is 0 when absent.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class FabricationProfile
    {
        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("reference")]
        public string reference { get; set; }

        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }

        [JsonProperty("items")]
        public int items { get; set; }
    }
}
