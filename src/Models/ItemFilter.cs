/*
 * Describes one filter: a nesting level, a header label and its list of values.
 */
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class ItemFilter
    {
        public int Level { get; set; }
        public string Header { get; set; }

        public List<string> Values { get; set; }
    }
}
