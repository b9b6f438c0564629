/*
 * Holds one mark attached to a file. Equality compares all three properties, and the hash is built
 * from the same three values, so equal instances also hash alike in sets and dictionary keys.
 */
using System.Text;

namespace RalteTec.Model
{
	public class FileMarkItemModel
	{
		public long MarkID { get; set; }

		public string MarkContent { get; set; }

		public string MarkKeepStatus { get; set; }

		public override bool Equals(object obj)
		{
			bool flag = false;
			FileMarkItemModel fileMarkItemModel = obj as FileMarkItemModel;
			if (fileMarkItemModel != null && MarkID == fileMarkItemModel.MarkID && MarkContent == fileMarkItemModel.MarkContent && MarkKeepStatus == fileMarkItemModel.MarkKeepStatus)
			{
				flag = true;
			}

			return flag;
		}

		public override int GetHashCode()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(MarkID.ToString());
			stringBuilder.Append(MarkContent);
			stringBuilder.Append(MarkKeepStatus);
			// The hash is taken from the values joined as text, and a null string adds nothing. So
			// ID 5 with "ab" and null hashes "5ab", the same as ID 5 with "a" and "b". Those two
			// are not Equal; sharing a hash only costs a compare.
			return stringBuilder.ToString().GetHashCode();
		}
	}
}
