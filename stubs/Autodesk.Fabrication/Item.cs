// Stand-in for the host program's job item API: not served by any registry; only the members the add-in calls. It only holds data.
using System.Collections.Generic;
using Autodesk.Fabrication.DB;

namespace Autodesk.Fabrication
{
    public class Item
    {
        public string UniqueId { get; set; }

        public string DatabaseId { get; set; }

        public string Name { get; set; }

        public string SourceName { get; set; }

        public string SpoolName { get; set; }

        public string DrawingName { get; set; }

        public string Zone { get; set; }

        public string Alternate { get; set; }

        public string Order { get; set; }

        public string Pallet { get; set; }

        public string EquipmentTag { get; set; }

        public int CID { get; set; }

        public double Weight { get; set; }

        public double Quantity { get; set; }

        public bool IsStraight { get; set; }

        public Material Material { get; set; }

        public Service Service { get; set; }

        public ServiceType ServiceType { get; set; }

        public Section Section { get; set; }

        public ItemStatus Status { get; set; }

        public Specification Specification { get; set; }

        /// <summary>
        /// The price list the item is costed from; null when it has none.
        /// </summary>
        public PriceListBase PriceList { get; set; }

        public List<ItemDimensionBase> Dimensions { get; set; }

        public List<AncillaryUsage> Ancillaries { get; set; }
    }

    public class Material
    {
        public string Name { get; set; }

        public string Abreviation { get; set; }
    }

    public class Service
    {
        public string Name { get; set; }

        public string Group { get; set; }
    }

    public class ServiceType
    {
        public string Name { get; set; }
    }

    public class Section
    {
        public string Description { get; set; }
    }

    public class ItemStatus
    {
        public string Name { get; set; }
    }

    public class Specification
    {
        public string Name { get; set; }
    }

    public class ItemDimensionBase
    {
        public string Name { get; set; }

        public double Value { get; set; }
    }

    public enum AncillaryType
    {
        SupportRod,
        AncillaryMaterial,
        Gasket,
        Bolt,
        Weld,
        Other
    }

    /// <summary>
    /// An ancillary product used by an item: Length in inches for rods and material, Qty for the rest.
    /// </summary>
    public class AncillaryUsage
    {
        public string ProductId { get; set; }

        public AncillaryType AncillaryType { get; set; }

        public double Length { get; set; }

        public double Qty { get; set; }

        public Ancillary Ancillary { get; set; }
    }

    public class Ancillary
    {
        public string Description { get; set; }
    }
}
