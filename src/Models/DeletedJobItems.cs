using LINQtoCSV;

namespace BraleVel.Models
{
    /// <summary>
    /// One item the platform holds for the job that the model no longer has.
    /// </summary>
    public class DeletedJobItems
    {
        [CsvColumn(Name = "JobGuid", FieldIndex = 1)]
        public string JobGuid { get; set; }

        [CsvColumn(Name = "ItemGuid", FieldIndex = 2)]
        public string ItemGuid { get; set; }
    }
}
