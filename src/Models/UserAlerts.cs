/*
 * One alert from JSON; created is parsed into a DateTime, which the dashboard shows as a short
 * date.
 */
using Newtonsoft.Json;
using System;

namespace BraleVel.Models
{
    public class UserAlerts
    {
        [JsonProperty("title")]
        public string title { get; set; }
        [JsonProperty("message")]
        public string message { get; set; }
        [JsonProperty("created")]
        public DateTime created { get; set; }
    }
}
