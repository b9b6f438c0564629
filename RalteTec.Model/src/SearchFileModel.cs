/*
 * Search criteria, all as strings: Smiles text, file name, tag and creation time.
 */
namespace RalteTec.Model
{
	public class SearchFileModel
	{
		public string Smiles { get; set; }

		public string FileName { get; set; }

		public string FileTag { get; set; }

		public string CreateTime { get; set; }
	}
}
