/*
 * Holds one sync entry. Every field, including the date and the count, is a string.
 */
namespace BraleVel.Models
{
    public class SyncItem
    {
        public string FullName { get; set; }
        public string SyncDate { get; set; }

        public string ItemCount { get; set; }

        public string Services { get; set; }
    }
}
