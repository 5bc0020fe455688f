/*
 * Restricts the refreshing file wrapper to ".txt" files. The constructors validate the extension
 * and throw ArgumentException when it differs, whereas AsTxtFileInfo reports a mismatch by
 * returning null.
 */
using System;
using System.IO;

namespace Authentic.Utile.IO.FileInfos
{
	public class TxtFileInfo : AutoRefreshFileInfo
	{
		public TxtFileInfo(AutoRefreshFileInfo fileInfo) : base(fileInfo.FileInfo)
		{
			if (this.Extension != ".txt")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".txt\"", "fileInfo");
		}
		public TxtFileInfo(FileInfo fileInfo) : base(fileInfo)
		{
			if (this.Extension != ".txt")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".txt\"", "fileInfo");
		}
		/// <summary>
		/// The check runs on the refreshed Extension of the path; the file need not exist.
		/// </summary>
		public TxtFileInfo(String fileName) : base(fileName)
		{
			if (this.Extension != ".txt")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".txt\"", "fileName");
		}

		public static TxtFileInfo AsTxtFileInfo(FileInfo fileInfo)
		{
			// Case-sensitive: ".TXT" does not match, so null is returned.
			if(fileInfo.Extension == ".txt")
				return new TxtFileInfo(fileInfo);
			else
				return null;
				
		}

		public static TxtFileInfo AsTxtFileInfo(String fileName)
		{
			FileInfo fi = new FileInfo(fileName);
			if (fi.Extension == ".txt")
				return new TxtFileInfo(fi);
			else
				return null;
		}
	}
}
