/*
 * Models a quote as deserialized from JSON: identity, workflow status, vendor, dates, project and
 * RFQ references, document links and item count, plus three properties with no JsonProperty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class Quote
    {
        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }
        [JsonProperty("number")]
        public string number { get; set; }
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("workflow_status")]
        public string workflow_status { get; set; }
        [JsonProperty("vendor_number")]
        public string vendor_number { get; set; }
        [JsonProperty("vendor_name")]
        public string vendor_name { get; set; }
        [JsonProperty("submitter")]
        public string submitter { get; set; }
        /// <summary>
        /// The three dates are nullable, so absent or null values stay null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("date_received")]
        public DateTime? date_received { get; set; }
        [JsonProperty("date_expires")]
        public DateTime? date_expires { get; set; }
        [JsonProperty("date_requested")]
        public DateTime? date_requested { get; set; }
        [JsonProperty("project_number")]
        public string project_number { get; set; }
        [JsonProperty("project_name")]
        public string project_name { get; set; }

        [JsonProperty("rfq_number")]
        public string rfq_number { get; set; }

        [JsonProperty("rfq_name")]
        public string rfq_name { get; set; }

        /// <summary>
        /// links is a list of RFQTxDocs entries and is null when the key is absent.
        /// </summary>
        [JsonProperty("links")]
        public List<RFQTxDocs> links { get; set; }

        [JsonProperty("item_count")]
        public int item_count { get; set; }

        /// <summary>
        /// is_selected, pdf_link and excel_link have no JsonProperty, so Newtonsoft maps them by
        /// their own names. When the JSON lacks them they stay false and null.
        /// </summary>
        public bool is_selected { get; set; }

        public string pdf_link { get; set; }

        public string excel_link { get; set; }
    }
}
