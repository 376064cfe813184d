// Stand-in for the LINQtoCSV writer: not served by any registry; only the members the add-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LINQtoCSV
{
    public class CsvContext
    {
        /// <summary>
        /// Writes one line per value: the public properties in FieldIndex order (a property without
        /// CsvColumn comes last under its own name), formatted with the current culture, CRLF line
        /// ends. A field holding the separator, a quote or a line break is quoted, quotes doubled.
        /// </summary>
        public void Write<T>(IEnumerable<T> values, string fileName, CsvFileDescription description)
        {
            description = description ?? new CsvFileDescription();
            var columns = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => new { Property = p, Column = p.GetCustomAttribute<CsvColumnAttribute>() })
                .OrderBy(c => c.Column == null ? 1 : 0)
                .ThenBy(c => c.Column == null ? 0 : c.Column.FieldIndex)
                .ToList();

            using (var writer = new StreamWriter(fileName, false, description.TextEncoding))
            {
                writer.NewLine = "\r\n";
                if (description.FirstLineHasColumnNames)
                {
                    WriteLine(writer, description.SeparatorChar, columns.Select(c => c.Column == null || c.Column.Name == null ? c.Property.Name : c.Column.Name));
                }

                foreach (T value in values)
                {
                    WriteLine(writer, description.SeparatorChar, columns.Select(c => Convert.ToString(c.Property.GetValue(value), CultureInfo.CurrentCulture)));
                }
            }
        }

        private static void WriteLine(TextWriter writer, char separator, IEnumerable<string> fields)
        {
            writer.WriteLine(string.Join(separator.ToString(), fields.Select(f => Quote(f ?? string.Empty, separator))));
        }

        private static string Quote(string field, char separator)
        {
            if (field.IndexOfAny(new[] { separator, '"', '\r', '\n' }) < 0)
            {
                return field;
            }

            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
