/*
 * Describes one local file for display: folder, name, path, creation time as text, size, preview
 * picture, extension, tags and Smiles text.
 */
using System.Collections.Generic;

namespace RalteTec.Model
{
	public class LocalFileInfoModel
	{
		public long Id { get; set; }

		public long FolderId { get; set; }

		public string Name { get; set; }

		public string Path { get; set; }

		public string CreateTime { get; set; }

		public int FileSize { get; set; }

		public string PicPath { get; set; }

		public string FileExt { get; set; }

		public List<FileMarkItemModel> Tags { get; set; }

		public string Smiles { get; set; }
	}
}
