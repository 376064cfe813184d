/*
 * Wraps the single cinx_id string found under the JSON key cinx_id.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class CinxIdResponse
    {
        [JsonProperty("cinx_id")]
        public string cinx_id { get; set; }
    }
}
