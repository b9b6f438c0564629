/*
 * Carries one mark record: an ID, its Marks text and a RefNumber value.
 */
namespace RalteTec.Model.FileMonitor
{
    public class AllMarksModel
    {
        public long ID { get; set; }

        public string Marks { get; set; }

        public long RefNumber { get; set; }
    }
}
