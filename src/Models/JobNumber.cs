/*
 * Wraps a single project string under the JSON key project.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class JobNumber
    {
        [JsonProperty("project")]
        public string project { get; set; }
    }
}
