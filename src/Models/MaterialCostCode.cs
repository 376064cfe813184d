/*
 * Models one material cost code from JSON, with its category, reference id, status and who last
 * changed it.
 */
using Newtonsoft.Json;
using System;

namespace BraleVel.Models
{
    public class MaterialCostCode
    {
        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("category_guid")]
        public string category_guid { get; set; }
        [JsonProperty("category_name")]
        public string category_name { get; set; }
        [JsonProperty("reference_id")]
        public string reference_id { get; set; }
        [JsonProperty("modified_by")]
        public string modified_by { get; set; }
        /// <summary>
        /// Nullable, so a missing or null date_modified stays null rather than becoming
        /// DateTime.MinValue as a plain DateTime would.
        /// </summary>
        [JsonProperty("date_modified")]
        public DateTime? date_modified { get; set; }
        [JsonProperty("status")]
        public string status { get; set; }
    }
}
