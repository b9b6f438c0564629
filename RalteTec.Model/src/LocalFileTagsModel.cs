/*
 * Pairs a tag name with its numeric ID.
 */
namespace RalteTec.Model
{
	public class LocalFileTagsModel
	{
		public string TagName { get; set; }

		public long Id { get; set; }
	}
}
