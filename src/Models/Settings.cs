/*
 * Holds the user's settings as JSON from the platform, with the notify list as name and email
 * pairs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    /// <summary>
    /// The current user's add-in settings as the platform holds them. The "Yes"/"No" values are
    /// kept as text, as sent.
    /// </summary>
    public class Settings
    {
        [JsonProperty("supplier_name")]
        public string supplier_name { get; set; }
        [JsonProperty("upc_code")]
        public string upc_code { get; set; }
        [JsonProperty("oem_code")]
        public string oem_code { get; set; }
        /// <summary>
        /// id_as_hph_code and always_show_services are real bools, unlike the two set_to_0 fields.
        /// </summary>
        [JsonProperty("id_as_hph_code")]
        public bool id_as_hph_code { get; set; }
        [JsonProperty("price_type_to_use")]
        public string price_type_to_use { get; set; }
        [JsonProperty("discontinued_set_to_0")]
        public string discontinued_set_to_0 { get; set; }
        [JsonProperty("poa_set_to_0")]
        public string poa_set_to_0 { get; set; }
        [JsonProperty("always_show_services")]
        public bool always_show_services { get; set; }
        /// <summary>
        /// NameEmailPair has no JsonProperty attributes, so each element's keys are matched to Name
        /// and Email by Json.NET's default case-insensitive naming.
        /// </summary>
        [JsonProperty("notify_list")]
        public List<NameEmailPair> notify_list { get; set; }
    }

    public class NameEmailPair
    {
        public string Name { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Shows a pair as Name &lt;Email&gt;; for example, Name "Desk" and Email "d" give "Desk
        /// &lt;d&gt;". A null member shows as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"{Name} <{Email}>";
        }
    }
}
