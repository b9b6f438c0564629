/*
 * One field of a form: either a key/value pair or a file stream with a file name.
 */
namespace RalteTec.Model
{
	public class FormItemModel
	{
		public string Key { get; set; }

		public string Value { get; set; }

		public bool IsFile
		{
			get
			{
				// A null or zero-length stream counts as plain data, even when FileName is set.
				if (FileContent == null || FileContent.Length == 0L)
				{
					return false;
				}

				// A non-empty stream with no name makes this throw instead of returning false, so
				// even reading IsFile can fail.
				if (FileContent != null && FileContent.Length > 0L && string.IsNullOrWhiteSpace(FileName))
				{
					throw new System.Exception("上传文件时 FileName 属性值不能为空");
				}

				return true;
			}
		}

		public string FileName { get; set; }

		public System.IO.Stream FileContent { get; set; }
	}
}
