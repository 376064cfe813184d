// Stand-in for the LINQtoCSV column attribute: not served by any registry; only the members the add-in calls.
using System;

namespace LINQtoCSV
{
    /// <summary>
    /// Names a CSV column and places it: columns are written in FieldIndex order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CsvColumnAttribute : Attribute
    {
        public string Name { get; set; }

        public int FieldIndex { get; set; } = int.MaxValue;
    }
}
