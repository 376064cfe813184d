/*
 * A name and value pair read from JSON, both kept as text.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class JobItemsAttribute
    {
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("value")]
        public string value { get; set; }
    }
}
