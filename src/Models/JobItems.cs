/*
 * Models a job item row from JSON, with its identifiers, descriptive fields and nested job cost,
 * order condition, work breakdown and quantity objects. Each nested object is null when its key is
 * missing.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class JobItems
    {
        [JsonProperty("size")]
        public string size { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("mfr_name")]
        public string mfr_name { get; set; }
        [JsonProperty("mfr_part_number")]
        public string mfr_part_number { get; set; }
        [JsonProperty("upc")]
        public string upc { get; set; }
        [JsonProperty("org_item_id")]
        public string org_item_id { get; set; }
        [JsonProperty("hph_code")]
        public string hph_code { get; set; }
        [JsonProperty("org_system_id")]
        public string org_system_id { get; set; }
        /// <summary>
        /// weight is kept as a string, so no numeric parsing happens on deserialization.
        /// </summary>
        [JsonProperty("weight")]
        public string weight { get; set; }
        [JsonProperty("job_cost")]
        public JobCost job_cost { get; set; }
        [JsonProperty("order_conditions")]
        public OrderConditions order_conditions { get; set; }
        [JsonProperty("work_breakdown")]
        public WorkBreakDown work_breakdown { get; set; }

        /// <summary>
        /// selected is a plain bool that defaults to false when absent.
        /// </summary>
        [JsonProperty("selected")]
        public bool selected { get; set; }
        [JsonProperty("quantities")]
        public Quantity quantities { get; set; }

    }

    public class JobCost
    {
        [JsonProperty("material_cost_code")]
        public string material_cost_code { get; set; }
    }

    public class OrderConditions
    {
        /// <summary>
        /// allow_substitutes is read as text, not as a bool.
        /// </summary>
        [JsonProperty("allow_substitutes")]
        public string allow_substitutes { get; set; }
    }

    public class WorkBreakDown
    {
        [JsonProperty("system")]
        public string system { get; set; }
    }

    public class Quantity
    {
        /// <summary>
        /// Nullable, so a missing or null entered quantity stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("entered")]
        public int? entered { get; set; }
    }
}
