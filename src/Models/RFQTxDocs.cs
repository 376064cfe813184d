using Newtonsoft.Json;

namespace BraleVel.Models
{
    /// <summary>
    /// A document linked to a quote.
    /// </summary>
    public class RFQTxDocs
    {
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("url")]
        public string url { get; set; }
    }
}
