// Replacement for the platform client library's pie chart slice: not served by any registry; only the members the add-in calls.
namespace CinxApi.Charts
{
    public class CinxPieChart
    {
        public string Argument { get; set; }

        public int Value { get; set; }
    }
}
