/*
 * Holds the values of a faceted search, grouped by area. Each group type exposes lists of strings
 * keyed by the JSON facet names, and FacetedSearchData ties the groups together, with bid kept as
 * a bare string list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class FacetedSearchData
    {
        [JsonProperty("manufacturer")]
        public ManufacturerFS manufacturer { get; set; }

        [JsonProperty("jobcost")]
        public JobCostFS jobcost { get; set; }

        [JsonProperty("prefabrication")]
        public PrefabricationFS prefabrication { get; set; }

        /// <summary>
        /// bid is read as a flat string list, not as a BidFS object.
        /// </summary>
        [JsonProperty("bid")]
        public List<string> bid { get; set; }
        [JsonProperty("design")]
        public DesignFS design { get; set; }

    }

    public class ManufacturerFS
    {
        [JsonProperty("mfr_name")]
        public List<string> mfr_name { get; set; }
    }

    public class JobCostFS
    {
        [JsonProperty("phase_name")]
        public List<string> phase_name { get; set; }
        [JsonProperty("cost_code_material_name")]
        public List<string> cost_code_material_name { get; set; }
        [JsonProperty("category_name")]
        public List<string> category_name { get; set; }
    }

    public class PrefabricationFS
    {
        [JsonProperty("spool_number")]
        public List<string> spool_number { get; set; }

        [JsonProperty("work_order_number")]
        public List<string> work_order_number { get; set; }

    }

    /// <summary>
    /// Facet names such as "Item Type" contain spaces, which C# identifiers cannot, so JsonProperty
    /// maps them to ItemType and similar names.
    /// </summary>
    public class BidFS
    {
        [JsonProperty("Drawing")]
        public List<string> Drawing { get; set; }

        [JsonProperty("Floor")]
        public List<string> Floor { get; set; }

        [JsonProperty("Item Type")]
        public List<string> ItemType { get; set; }
        [JsonProperty("System")]
        public List<string> System { get; set; }
    }

    /// <summary>
    /// Each list holds the values of one design facet. A facet missing from the JSON leaves its
    /// list null rather than empty.
    /// </summary>
    public class DesignFS
    {
        [JsonProperty("Cid")]
        public List<string> Cid { get; set; }

        [JsonProperty("Install Type")]
        public List<string> InstallType { get; set; }

        [JsonProperty("Material")]
        public List<string> Material { get; set; }
        [JsonProperty("Service Group")]
        public List<string> ServiceGroup { get; set; }

        [JsonProperty("Service Type")]
        public List<string> ServiceType { get; set; }

        [JsonProperty("Source")]
        public List<string> Source { get; set; }
        [JsonProperty("Spec")]
        public List<string> Spec { get; set; }

        [JsonProperty("Spool")]
        public List<string> Spool { get; set; }

        /// <summary>
        /// Inside this class and BidFS, System is a property name that hides the System namespace,
        /// so a fully qualified type name written here needs global::System.
        /// </summary>
        [JsonProperty("System")]
        public List<string> System { get; set; }
        [JsonProperty("Zone")]
        public List<string> Zone { get; set; }
    }
}
