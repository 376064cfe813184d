/*
 * Wraps a single cinx_id string under the JSON key cinx_id.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class JobRequiredResponse
    {
        [JsonProperty("cinx_id")]
        public string cinx_id { get; set; }
    }
}
