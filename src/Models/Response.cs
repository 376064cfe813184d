/*
 * Holds the metadata block of an API response: format, message, method, counts, timing and the
 * request uri. It serves as the response property of Response<T> and ClassResponse<T>.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class Response
    {
        [JsonProperty("format")]
        public string format { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("method")]
        public string method { get; set; }

        [JsonProperty("record_count")]
        public int record_count { get; set; }

        /// <summary>
        /// The times are kept as double, so they can hold fractional values.
        /// </summary>
        [JsonProperty("start_time")]
        public double start_time { get; set; }

        [JsonProperty("status_code")]
        public int status_code { get; set; }

        [JsonProperty("total_count")]
        public int total_count { get; set; }

        [JsonProperty("total_time")]
        public double total_time { get; set; }

        [JsonProperty("uri")]
        public string uri { get; set; }
    }
}
