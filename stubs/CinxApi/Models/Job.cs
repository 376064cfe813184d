// Replacement for the platform client library's job model: not served by any registry; only the members the add-in calls.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CinxApi.Models
{
    public class Job
    {
        [JsonProperty("item_count")]
        public int ItemCount { get; set; }

        [JsonProperty("external_references")]
        public List<JobExternalReference> ExternalReferences { get; set; } = new List<JobExternalReference>();

        [JsonProperty("status_counts")]
        public StatusCounts StatusCounts { get; set; }
    }

    /// <summary>
    /// How many of the job's items are active, discontinued or price-on-application.
    /// </summary>
    public class StatusCounts
    {
        [JsonProperty("active")]
        public int Active { get; set; }

        [JsonProperty("discontinued")]
        public int Discontinued { get; set; }

        [JsonProperty("poa")]
        public int POA { get; set; }
    }
}
