// Replacement for the platform client library's reply envelope: not served by any registry; only the members the add-in calls.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CinxApi.Models
{
    public class Response<T>
    {
        [JsonProperty("rows")]
        public List<T> Rows { get; set; } = new List<T>();
    }
}
