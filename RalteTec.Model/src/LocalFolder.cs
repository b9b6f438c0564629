/*
 * A folder entry with a name, a count, an ID and an Opened flag.
 */
namespace RalteTec.Model
{
	public class LocalFolder
	{
		public string Name { get; set; }

		public long Num { get; set; }

		public long Id { get; set; }

		public bool Opened { get; set; }
	}
}
