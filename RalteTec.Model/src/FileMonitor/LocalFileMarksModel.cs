/*
 * Links a file to a mark by their IDs, with an IsRecycle flag stored as a long.
 */
namespace RalteTec.Model.FileMonitor
{
    public class LocalFileMarksModel
    {
        public long ID { get; set; }

        public long FileId { get; set; }

        public long MarkID { get; set; }

        public long IsRecycle { get; set; }
    }
}
