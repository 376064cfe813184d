// Replacement for the platform client library's back order model: not served by any registry; only the members the add-in calls.
namespace CinxApi.Models
{
    public class BackOrder
    {
        public string number { get; set; }

        public string vendor_name { get; set; }

        public string project { get; set; }
    }
}
