// Replacement for the platform client library's import status model: not served by any registry; only the members the add-in calls.
namespace CinxApi.Models
{
    /// <summary>
    /// State of a job item import: status "done" once every row is processed.
    /// </summary>
    public class PigJobStatus
    {
        public string status { get; set; }

        public PigJobCounts counts { get; set; }
    }

    public class PigJobCounts
    {
        public int processed { get; set; }

        public int total { get; set; }
    }
}
