/*
 * Shapes a catalog update record as Newtonsoft deserializes it. The update carries its document
 * list, its download history with per-download reports, and meta counts, and the nested types
 * below mirror those JSON objects.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class CatalogUpdate
    {
        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }
        [JsonProperty("title")]
        public string title { get; set; }
        [JsonProperty("type")]
        public string type { get; set; }
        /// <summary>
        /// These are non-nullable DateTime values, so when the key is absent the value stays
        /// DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("published")]
        public DateTime published { get; set; }
        [JsonProperty("range_start")]
        public DateTime range_start { get; set; }
        [JsonProperty("range_end")]
        public DateTime range_end { get; set; }
        [JsonProperty("documents")]
        public List<CatalogUpdateDocument> documents { get; set; }
        [JsonProperty("consumed")]
        public string consumed { get; set; }
        [JsonProperty("downloads")]
        public List<CatalogUpdateDownload> downloads { get; set; }
        /// <summary>
        /// These three have no JsonProperty, so Newtonsoft matches them to keys named applied,
        /// report and meta by their property names, as it does for any public property.
        /// </summary>
        public DateTime applied { get; set; }
        public Reports report { get; set; }
        public Meta meta { get; set; }
    }

    public class CatalogUpdateDocument
    {
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("format")]
        public string format { get; set; }
        [JsonProperty("size")]
        public int size { get; set; }
    }

    public class CatalogUpdateDownload
    {
        [JsonProperty("downloaded")]
        public DateTime downloaded { get; set; }
        [JsonProperty("applied")]
        public DateTime applied { get; set; }
        [JsonProperty("user")]
        public string user { get; set; }
        [JsonProperty("meta")]
        public Meta meta { get; set; }
        /// <summary>
        /// One download can list several reports, whereas CatalogUpdate.report holds a single one.
        /// </summary>
        [JsonProperty("reports")]
        public List<Reports> reports { get; set; }
    }

    /// <summary>
    /// Shared by CatalogUpdate and each CatalogUpdateDownload. Total, applied and excluded are
    /// whole-number counts that default to 0 when absent.
    /// </summary>
    public class Meta
    {
        [JsonProperty("profile_guid")]
        public string profile_guid { get; set; }
        [JsonProperty("total")]
        public int total { get; set; }
        [JsonProperty("applied")]
        public int applied { get; set; }
        [JsonProperty("excluded")]
        public int excluded { get; set; }
    }

    public class Reports
    {
        [JsonProperty("created")]
        public DateTime created { get; set; }
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("mime")]
        public string mime { get; set; }
        [JsonProperty("url")]
        public string url { get; set; }
    }
}
