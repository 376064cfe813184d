/*
 * Defines one row of a product definition CSV for LINQtoCSV. Each property's CsvColumn gives its
 * header text and its column position, so the class fixes the layout of all 35 columns read or
 * written with it.
 */
using LINQtoCSV;

namespace BraleVel.Models
{
    public class ProductDefinitionExport
    {
        /// <summary>
        /// FieldIndex sets column order, so a new column needs an unused index, and changing an
        /// index moves that column in the file.
        /// </summary>
        [CsvColumn(Name = "HPH Code", FieldIndex = 1)]
        public string HphCode { get; set; }

        /// <summary>
        /// Header names differ from several property names: Id is "Unique Key", ManufacturerCode is
        /// "Part Number" and OEMCode is "Mfr Catalog".
        /// </summary>
        [CsvColumn(Name = "Unique Key", FieldIndex = 2)]
        public string Id { get; set; }

        [CsvColumn(Name = "Mfr Name", FieldIndex = 3)]
        public string Manufacturer { get; set; }

        [CsvColumn(Name = "UPC", FieldIndex = 4)]
        public string UPCCode { get; set; }

        [CsvColumn(Name = "Part Number", FieldIndex = 5)]
        public string ManufacturerCode { get; set; }

        [CsvColumn(Name = "System ID", FieldIndex = 6)]
        public string SystemCode { get; set; }

        [CsvColumn(Name = "Mfr Catalog", FieldIndex = 7)]
        public string OEMCode { get; set; }

        [CsvColumn(Name = "Description", FieldIndex = 8)]
        public string Description { get; set; }

        [CsvColumn(Name = "Size", FieldIndex = 9)]
        public string Size { get; set; }

        [CsvColumn(Name = "Size UOM", FieldIndex = 10)]
        public string SizeUOM { get; set; }

        [CsvColumn(Name = "Weight", FieldIndex = 11)]
        public string Weight { get; set; }

        [CsvColumn(Name = "Weight UOM", FieldIndex = 12)]
        public string WeightUOM { get; set; }

        [CsvColumn(Name = "Height", FieldIndex = 13)]
        public string Height { get; set; }

        [CsvColumn(Name = "Width", FieldIndex = 14)]
        public string Width { get; set; }

        [CsvColumn(Name = "Depth", FieldIndex = 15)]
        public string Depth { get; set; }

        [CsvColumn(Name = "Cube", FieldIndex = 16)]
        public string Cube { get; set; }

        [CsvColumn(Name = "Dimension UOM", FieldIndex = 17)]
        public string DimensionUOM { get; set; }

        [CsvColumn(Name = "Cost Code", FieldIndex = 18)]
        public string CostCode { get; set; }

        /// <summary>
        /// The three prices are decimal while every other column is a string, so these are the only
        /// columns LINQtoCSV converts to numbers.
        /// </summary>
        [CsvColumn(Name = "Buy Price", FieldIndex = 19)]
        public decimal BuyPrice { get; set; }

        [CsvColumn(Name = "Est Price", FieldIndex = 20)]
        public decimal EstPrice { get; set; }

        [CsvColumn(Name = "Sell Price", FieldIndex = 21)]
        public decimal SellPrice { get; set; }

        [CsvColumn(Name = "Line 1", FieldIndex = 22)]
        public string Group { get; set; }

        [CsvColumn(Name = "Line 2", FieldIndex = 23)]
        public string Material { get; set; }

        [CsvColumn(Name = "Line 3", FieldIndex = 24)]
        public string InstallType { get; set; }

        [CsvColumn(Name = "Line 4", FieldIndex = 25)]
        public string Line4Description { get; set; }

        [CsvColumn(Name = "Line 5", FieldIndex = 26)]
        public string Line5 { get; set; }

        [CsvColumn(Name = "Line 6", FieldIndex = 27)]
        public string Line6 { get; set; }

        [CsvColumn(Name = "Line 7", FieldIndex = 28)]
        public string Line7 { get; set; }

        [CsvColumn(Name = "Line 8", FieldIndex = 29)]
        public string Line8 { get; set; }

        [CsvColumn(Name = "SubCategory Guid", FieldIndex = 30)]
        public string SubCategoryGuid { get; set; }

        /// <summary>
        /// Each price has its own unit-of-measure column, separate from Size UOM, Weight UOM and
        /// Dimension UOM.
        /// </summary>
        [CsvColumn(Name = "Buy Price UOM", FieldIndex = 31)]
        public string BuyPriceUOM { get; set; }

        [CsvColumn(Name = "Est Price UOM", FieldIndex = 32)]
        public string EstPriceUOM { get; set; }

        [CsvColumn(Name = "Sell Price UOM", FieldIndex = 33)]
        public string SellPriceUOM { get; set; }

        [CsvColumn(Name = "Package Status", FieldIndex = 34)]
        public string PackageStatus { get; set; }

        /// <summary>
        /// Attributes is the last column and holds everything as a single string field.
        /// </summary>
        [CsvColumn(Name = "Attributes", FieldIndex = 35)]
        public string Attributes { get; set; }
    }
}
