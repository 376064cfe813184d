/*
 * Describes the twelve columns of the profile price CSV for LINQtoCSV, with FieldIndex fixing
 * their order from 1 to 12. Price and MfrList are doubles, so an unset one is written as 0; the
 * rest are text.
 */
using LINQtoCSV;

namespace BraleVel.Models
{
    /// <summary>
    /// One row of the profile price file sent to the platform.
    /// </summary>
    public class PriceProfileExport
    {
        [CsvColumn(Name = "SystemId", FieldIndex = 1)]
        public string SystemId { get; set; }

        [CsvColumn(Name = "HphCode", FieldIndex = 2)]
        public string HphCode { get; set; }

        /// <summary>
        /// ManagedBy, ActionType, PriceType and Status are text, so the words they carry are
        /// whatever the caller sets.
        /// </summary>
        [CsvColumn(Name = "ManagedBy", FieldIndex = 3)]
        public string ManagedBy { get; set; }

        [CsvColumn(Name = "ActionType", FieldIndex = 4)]
        public string ActionType { get; set; }

        [CsvColumn(Name = "PriceType", FieldIndex = 5)]
        public string PriceType { get; set; }

        [CsvColumn(Name = "Status", FieldIndex = 6)]
        public string Status { get; set; }

        [CsvColumn(Name = "Price", FieldIndex = 7)]
        public double Price { get; set; }

        [CsvColumn(Name = "UOM", FieldIndex = 8)]
        public string UOM { get; set; }

        [CsvColumn(Name = "PriceSource", FieldIndex = 9)]
        public string PriceSource { get; set; }

        [CsvColumn(Name = "SourceName", FieldIndex = 10)]
        public string SourceName { get; set; }

        [CsvColumn(Name = "SourceNumber", FieldIndex = 11)]
        public string SourceNumber { get; set; }

        /// <summary>
        /// MfrList is the last column.
        /// </summary>
        [CsvColumn(Name = "MfrList", FieldIndex = 12)]
        public double MfrList { get; set; }
    }
}
