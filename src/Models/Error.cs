/*
 * Maps the "error" JSON object. BasicModel.HasError is true whenever one was deserialized.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class Error
    {
        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
