/*
 * Wraps a file whose extension is exactly ".frt". Each constructor checks the extension after the
 * base wrapper is built and throws ArgumentException otherwise, while AsFrtFileInfo returns null
 * instead of throwing.
 */
using System;
using System.IO;

namespace Authentic.Utile.IO.FileInfos
{
	public class FrtFileInfo : AutoRefreshFileInfo
	{
		public FrtFileInfo(AutoRefreshFileInfo fileInfo) : base(fileInfo.FileInfo)
		{
			if (this.Extension != ".frt")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".frt\"", "fileInfo");
		}
		public FrtFileInfo(FileInfo fileInfo) : base(fileInfo)
		{
			if (this.Extension != ".frt")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".frt\"", "fileInfo");
		}
		public FrtFileInfo(String fileName) : base(fileName)
		{
			if (this.Extension != ".frt")
				throw new ArgumentException("Il ne s'agit pas d'un fichier \".frt\"", "fileName");
		}

		/// <summary>
		/// The comparison is case-sensitive, so ".FRT" is rejected; whether the file exists is not
		/// checked.
		/// </summary>
		public static FrtFileInfo AsFrtFileInfo(FileInfo fileInfo)
		{
			if (fileInfo.Extension == ".frt")
				return new FrtFileInfo(fileInfo);
			else
				return null;
		}

		public static FrtFileInfo AsFrtFileInfo(String fileName)
		{
			FileInfo fi = new FileInfo(fileName);
			if (fi.Extension == ".frt")
				return new FrtFileInfo(fi);
			else
				return null;
		}
	}
}
