/*
 * Describes each column of the job items CSV for LINQtoCSV: one property per column, with
 * FieldIndex fixing the column's place from 1 to 59 without gaps. Most columns are text. Weight,
 * Quantity and Qty are doubles, CID is an int and IsStraight is a bool, so those cells are written
 * from typed values and an unset one is written as 0 or false.
 */
using LINQtoCSV;

namespace BraleVel.Models
{
    /// <summary>
    /// One row of the job items file sent to the platform's import: an item or one of its
    /// ancillaries. The header is the property name.
    /// </summary>
    public class JobItemsExport
    {
        /// <summary>
        /// FieldIndex 1; each later column's index is one higher than the one before it, so a new
        /// column goes at the end as 60 unless the others are renumbered.
        /// </summary>
        [CsvColumn(Name = "UniqueId", FieldIndex = 1)]
        public string UniqueId { get; set; }

        /// <summary>
        /// DatabaseId and the other identifiers are strings, so leading zeros or letters in them
        /// pass through as given.
        /// </summary>
        [CsvColumn(Name = "DatabaseId", FieldIndex = 2)]
        public string DatabaseId { get; set; }

        [CsvColumn(Name = "HPHCode", FieldIndex = 3)]
        public string HPHCode { get; set; }

        [CsvColumn(Name = "Number", FieldIndex = 4)]
        public string Number { get; set; }

        [CsvColumn(Name = "Description", FieldIndex = 5)]
        public string Description { get; set; }

        [CsvColumn(Name = "SourceName", FieldIndex = 6)]
        public string SourceName { get; set; }

        [CsvColumn(Name = "Material", FieldIndex = 7)]
        public string Material { get; set; }

        [CsvColumn(Name = "Material1", FieldIndex = 8)]
        public string Material1 { get; set; }

        /// <summary>
        /// Weight is a double, so an item without a weight writes 0 rather than an empty cell.
        /// </summary>
        [CsvColumn(Name = "Weight", FieldIndex = 9)]
        public double Weight { get; set; }

        [CsvColumn(Name = "Size", FieldIndex = 10)]
        public string Size { get; set; }

        /// <summary>
        /// Quantity and Qty are separate double columns; each is set on its own, and neither is
        /// derived from the other here.
        /// </summary>
        [CsvColumn(Name = "Quantity", FieldIndex = 11)]
        public double Quantity { get; set; }

        [CsvColumn(Name = "Qty", FieldIndex = 12)]
        public double Qty { get; set; }

        /// <summary>
        /// SpoolName through Phase are plain text columns that hold their values as set, with no
        /// conversion.
        /// </summary>
        [CsvColumn(Name = "SpoolName", FieldIndex = 13)]
        public string SpoolName { get; set; }

        [CsvColumn(Name = "Service", FieldIndex = 14)]
        public string Service { get; set; }

        [CsvColumn(Name = "ServiceType", FieldIndex = 15)]
        public string ServiceType { get; set; }

        [CsvColumn(Name = "Section", FieldIndex = 16)]
        public string Section { get; set; }

        [CsvColumn(Name = "DrawingName", FieldIndex = 17)]
        public string DrawingName { get; set; }

        [CsvColumn(Name = "Zone", FieldIndex = 18)]
        public string Zone { get; set; }

        [CsvColumn(Name = "Alternate", FieldIndex = 19)]
        public string Alternate { get; set; }

        [CsvColumn(Name = "Company", FieldIndex = 20)]
        public string Company { get; set; }

        [CsvColumn(Name = "Status", FieldIndex = 21)]
        public string Status { get; set; }

        [CsvColumn(Name = "Order", FieldIndex = 22)]
        public string Order { get; set; }

        [CsvColumn(Name = "Pallet", FieldIndex = 23)]
        public string Pallet { get; set; }

        [CsvColumn(Name = "EquipmentTag", FieldIndex = 24)]
        public string EquipmentTag { get; set; }

        [CsvColumn(Name = "MfrName", FieldIndex = 25)]
        public string MfrName { get; set; }

        [CsvColumn(Name = "ModelName", FieldIndex = 26)]
        public string ModelName { get; set; }

        [CsvColumn(Name = "Workorder", FieldIndex = 27)]
        public string Workorder { get; set; }

        [CsvColumn(Name = "Phase", FieldIndex = 28)]
        public string Phase { get; set; }

        [CsvColumn(Name = "CostCode", FieldIndex = 29)]
        public string CostCode { get; set; }

        /// <summary>
        /// CinxProjectItemId, like the other guid and id columns from here on, is text.
        /// </summary>
        [CsvColumn(Name = "CinxProjectItemId", FieldIndex = 30)]
        public string CinxProjectItemId { get; set; }

        /// <summary>
        /// RequestQty is text, unlike Quantity and Qty, so any format it is given passes through
        /// unchanged.
        /// </summary>
        [CsvColumn(Name = "RequestQty", FieldIndex = 31)]
        public string RequestQty { get; set; }

        [CsvColumn(Name = "AllowSubstitutions", FieldIndex = 32)]
        public string AllowSubstitutions { get; set; }

        /// <summary>
        /// Dates here, like SyncDate, are text, so their format is whatever the caller writes into
        /// them.
        /// </summary>
        [CsvColumn(Name = "OrderByDate", FieldIndex = 33)]
        public string OrderByDate { get; set; }

        [CsvColumn(Name = "DeliverByDate", FieldIndex = 34)]
        public string DeliverByDate { get; set; }

        [CsvColumn(Name = "PackagingInstructions", FieldIndex = 35)]
        public string PackagingInstructions { get; set; }

        [CsvColumn(Name = "LabelingInstructions", FieldIndex = 36)]
        public string LabelingInstructions { get; set; }

        [CsvColumn(Name = "DeliveryInstructions", FieldIndex = 37)]
        public string DeliveryInstructions { get; set; }

        [CsvColumn(Name = "DeliverToLocation", FieldIndex = 38)]
        public string DeliverToLocation { get; set; }

        [CsvColumn(Name = "VendorName", FieldIndex = 39)]
        public string VendorName { get; set; }

        [CsvColumn(Name = "AvailabilityType", FieldIndex = 40)]
        public string AvailabilityType { get; set; }

        [CsvColumn(Name = "AvailabilityLocation", FieldIndex = 41)]
        public string AvailabilityLocation { get; set; }

        [CsvColumn(Name = "RequisitionNumber", FieldIndex = 42)]
        public string RequisitionNumber { get; set; }

        [CsvColumn(Name = "LeadTime", FieldIndex = 43)]
        public string LeadTime { get; set; }

        [CsvColumn(Name = "ProcurementStatus", FieldIndex = 44)]
        public string ProcurementStatus { get; set; }

        /// <summary>
        /// CID is the only int column; when unset it writes 0.
        /// </summary>
        [CsvColumn(Name = "CID", FieldIndex = 45)]
        public int CID { get; set; }

        [CsvColumn(Name = "ServiceGroup", FieldIndex = 46)]
        public string ServiceGroup { get; set; }

        [CsvColumn(Name = "Spec", FieldIndex = 47)]
        public string Spec { get; set; }

        [CsvColumn(Name = "InstallType", FieldIndex = 48)]
        public string InstallType { get; set; }

        /// <summary>
        /// IsStraight is the only bool column and is written from true or false.
        /// </summary>
        [CsvColumn(Name = "IsStraight", FieldIndex = 49)]
        public bool IsStraight { get; set; }

        [CsvColumn(Name = "CinxProfileGuid", FieldIndex = 50)]
        public string CinxProfileGuid { get; set; }

        [CsvColumn(Name = "CinxProjectGuid", FieldIndex = 51)]
        public string CinxProjectGuid { get; set; }

        [CsvColumn(Name = "SyncDate", FieldIndex = 52)]
        public string SyncDate { get; set; }

        [CsvColumn(Name = "CinxCategoryGuid", FieldIndex = 53)]
        public string CinxCategoryGuid { get; set; }

        [CsvColumn(Name = "CinxLaborCostCodeGuid", FieldIndex = 54)]
        public string CinxLaborCostCodeGuid { get; set; }

        /// <summary>
        /// Taxable and IsDeleted are text, not bool, so their cells hold whatever words the caller
        /// sets.
        /// </summary>
        [CsvColumn(Name = "Taxable", FieldIndex = 55)]
        public string Taxable { get; set; }

        [CsvColumn(Name = "TaxGroupCinxGuid", FieldIndex = 56)]
        public string TaxGroupCinxGuid { get; set; }

        [CsvColumn(Name = "IsDeleted", FieldIndex = 57)]
        public string IsDeleted { get; set; }

        /// <summary>
        /// Ancillaries and Attributes are single text cells, so any list put into them has to be
        /// flattened into one string first.
        /// </summary>
        [CsvColumn(Name = "Ancillaries", FieldIndex = 58)]
        public string Ancillaries { get; set; }

        /// <summary>
        /// Attributes is the last column, so a reader that goes by FieldIndex sees 59 columns per
        /// row.
        /// </summary>
        [CsvColumn(Name = "Attributes", FieldIndex = 59)]
        public string Attributes { get; set; }
    }
}
