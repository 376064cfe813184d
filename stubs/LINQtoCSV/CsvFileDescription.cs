// Stand-in for the LINQtoCSV file description: not served by any registry; only the members the add-in calls.
using System.Text;

namespace LINQtoCSV
{
    /// <summary>
    /// How a CSV file is laid out. UseFieldIndexForReadingData only matters for reading, which
    /// this stand-in does not do; columns are always written in FieldIndex order.
    /// </summary>
    public class CsvFileDescription
    {
        public char SeparatorChar { get; set; } = ',';

        public bool FirstLineHasColumnNames { get; set; } = true;

        public bool UseFieldIndexForReadingData { get; set; }

        public Encoding TextEncoding { get; set; } = new UTF8Encoding(false);
    }
}
