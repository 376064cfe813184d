// Stand-in for the host program's job API: not served by any registry; only the members the add-in calls. It only holds data.
using System.Collections.Generic;

namespace Autodesk.Fabrication
{
    /// <summary>
    /// The open job. Host.Load fills it; Save writes the host data file back.
    /// </summary>
    public static class Job
    {
        public static JobInfo Info { get; set; } = new JobInfo();

        public static List<Item> Items { get; set; } = new List<Item>();

        public static void Save()
        {
            Host.Save();
        }
    }

    public class JobInfo
    {
        public string Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public List<CustomJobData> Custom { get; set; }
    }

    /// <summary>
    /// One custom field of the job: Data names it; the derived classes hold its value.
    /// </summary>
    public class CustomJobData
    {
        public CustomData Data { get; set; }
    }

    public class CustomJobDataStringValue : CustomJobData
    {
        public string Value { get; set; }
    }

    public class CustomData
    {
        public string Description { get; set; }
    }
}
