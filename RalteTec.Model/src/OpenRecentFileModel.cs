/*
 * One recently opened file: ID, name, path, thumbnail and the time it was opened.
 */
using System;

namespace RalteTec.Model
{
	public class OpenRecentFileModel
	{
		public int ID { get; set; }

		public string FileName { get; set; }

		public string FilePath { get; set; }

		public string Thumbnail { get; set; }

		public DateTime OpenDatetime { get; set; }
	}
}
