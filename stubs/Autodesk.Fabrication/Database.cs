// Stand-in for the host program's database API (supplier groups, price lists, product database): not served by any registry; only the members the add-in calls. It only holds data.
using System;
using System.Collections.Generic;

namespace Autodesk.Fabrication.DB
{
    /// <summary>
    /// Supplier groups and their tables. Host.Load fills it; SaveProductCosts writes the host data
    /// file back.
    /// </summary>
    public static class Database
    {
        public static List<SupplierGroup> SupplierGroups { get; set; } = new List<SupplierGroup>();

        public static void SaveProductCosts()
        {
            Host.Save();
        }
    }

    public class SupplierGroup
    {
        public string Name { get; set; }

        public List<PriceListBase> PriceLists { get; set; }
    }

    public enum TableType
    {
        PriceList,
        InstallationTimes,
        BreakPoint
    }

    /// <summary>
    /// A table of a supplier group. Only a table of Type PriceList is a PriceList with products.
    /// </summary>
    public class PriceListBase
    {
        public string Name { get; set; }

        public TableType Type { get; set; }
    }

    public class PriceList : PriceListBase
    {
        public List<ProductEntry> Products { get; set; }
    }

    public enum ProductEntryStatus
    {
        Normal,
        Discontinued,
        PleaseOrderAlternate
    }

    public class ProductEntry
    {
        public string DatabaseId { get; set; }

        public double Value { get; set; }

        public DateTime Date { get; set; }

        public ProductEntryStatus Status { get; set; }
    }

    public static class ProductDatabase
    {
        public static List<ProductDefinition> ProductDefinitions { get; set; } = new List<ProductDefinition>();
    }

    public class ProductDefinition
    {
        public string Id { get; set; }

        public string Manufacturer { get; set; }

        public string Description { get; set; }

        public string Size { get; set; }

        public string Material { get; set; }

        public string InstallType { get; set; }

        public string ProductName { get; set; }

        public string Specification { get; set; }

        public string Source { get; set; }

        public string Range { get; set; }

        public string Finish { get; set; }

        public ProductGroup Group { get; set; }

        /// <summary>
        /// The product's id at each supplier, in the same supplier order on every definition.
        /// </summary>
        public List<ProductSupplierId> SupplierIds { get; set; }
    }

    public class ProductGroup
    {
        public string Name { get; set; }
    }

    public class ProductSupplierId
    {
        public ProductSupplier ProductSupplier { get; set; }

        public string Id { get; set; }
    }

    public class ProductSupplier
    {
        public string Name { get; set; }
    }
}
