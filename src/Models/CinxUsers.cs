using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    /// <summary>
    /// A platform user of the organisation and the permissions it holds.
    /// </summary>
    public class CinxUsers
    {
        [JsonProperty("user_name")]
        public string user_name { get; set; }
        [JsonProperty("permissions")]
        public List<string> permissions { get; set; }
    }
}
