/*
 * Wraps a file with the ".rtf" extension. The constructors throw ArgumentException for any other
 * extension, and AsRtfFileInfo returns null in that case, so callers can test a path without
 * catching.
 */
using System;
using System.IO;

namespace Authentic.Utile.IO.FileInfos
{
	public class RtfFileInfo : AutoRefreshFileInfo
	{
		/// <summary>
		/// Reuses the FileInfo object held by the given wrapper instead of building a new one.
		/// </summary>
		public RtfFileInfo(AutoRefreshFileInfo fileInfo) : base(fileInfo.FileInfo)
		{
			if (this.Extension != ".rtf")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".rtf\"", "fileInfo");
		}
		public RtfFileInfo(FileInfo fileInfo) : base(fileInfo)
		{
			if (this.Extension != ".rtf")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".rtf\"", "fileInfo");
		}
		public RtfFileInfo(String fileName) : base(fileName)
		{
			if (this.Extension != ".rtf")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".rtf\"", "fileName");
		}

		public static RtfFileInfo AsRtfFileInfo(FileInfo fileInfo)
		{
			// Ordinal comparison: ".RTF" or a name with no extension gives null.
			if (fileInfo.Extension == ".rtf")
				return new RtfFileInfo(fileInfo);
			else
				return null;
		}

		public static RtfFileInfo AsRtfFileInfo(String fileName)
		{
			FileInfo fi = new FileInfo(fileName);
			if (fi.Extension == ".rtf")
				return new RtfFileInfo(fi);
			else
				return null;
		}
	}
}
