/*
 * Models a quote comparison from JSON: the quote's vendor and customer references plus its priced
 * items. SetPriceListName lifts each item's price list name out of its attribute list into
 * PriceListName.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class QuoteCompare
    {
        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }
        [JsonProperty("vendor")]
        public QuoteCompareVendor vendor { get; set; }

        [JsonProperty("customer")]
        public QuoteCompareCustomer customer { get; set; }
        [JsonProperty("items")]
        public List<QuoteCompareItem> items { get; set; }
        /// <summary>
        /// Walks every item and every attribute and copies the value of any attribute named exactly
        /// "AD_PriceList" (case-sensitive) into PriceListName. With two such attributes valued "A"
        /// then "B" the item ends with "B", and an item with none keeps its previous value. items
        /// and each item's attributes must be non-null, because foreach over null throws
        /// NullReferenceException.
        /// </summary>
        public void SetPriceListName()
        {
            foreach (var item in items)
            {
                foreach (var attribute in item.attributes)
                {
                    if (attribute.name == "AD_PriceList")
                    {
                        item.PriceListName = attribute.value;
                    }
                }
            }
        }
    }

    public class QuoteCompareItem
    {
        [JsonProperty("org_system_id")]
        public string org_system_id { get; set; }

        [JsonProperty("hph_code")]
        public string hph_code { get; set; }

        [JsonProperty("size")]
        public string size { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        /// <summary>
        /// unit_price is decimal and is read together with price_uom for its unit.
        /// </summary>
        [JsonProperty("unit_price")]
        public decimal unit_price { get; set; }
        [JsonProperty("price_uom")]
        public string price_uom { get; set; }
        [JsonProperty("cinx_guid")]
        public string cinx_guid { get; set; }

        [JsonProperty("attributes")]
        public List<JobItemsAttribute> attributes { get; set; }
        [JsonProperty("customer")]
        public ItemQuoteCompareCustomer customer { get; set; }
        /// <summary>
        /// No JsonProperty; SetPriceListName fills it from the attributes list.
        /// </summary>
        public string PriceListName { get; set; }
    }

    public class QuoteCompareVendor
    {
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("cinx_commerce_guid")]
        public string cinx_commerce_guid { get; set; }
        [JsonProperty("number")]
        public string number { get; set; }
    }
    public class QuoteCompareCustomer
    {
        [JsonProperty("rfq_number")]
        public string rfq_number { get; set; }
        [JsonProperty("item_system_id")]
        public string item_system_id { get; set; }
    }

    public class ItemQuoteCompareCustomer
    {
        [JsonProperty("item_system_id")]
        public string item_system_id { get; set; }
    }
}
