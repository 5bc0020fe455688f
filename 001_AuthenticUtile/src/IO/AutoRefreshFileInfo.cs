using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

namespace Authentic.Utile.IO
{
	/// <summary>
	/// Wraps a FileInfo and calls Refresh before each property read, so existence, size and times
	/// reflect the disk at the moment of the call rather than when the object was made. Equality
	/// and ordering compare full paths without regard to case.
	/// </summary>
	public class AutoRefreshFileInfo : IComparable<AutoRefreshFileInfo>, IComparable<FileInfo>, IEquatable<AutoRefreshFileInfo>, IEquatable<FileInfo>
	// Rafraichir avant chaque utilisation les membres de la classe FileInfo
	{
		private FileInfo _fileInfo;
		public const Int32 MAX_INTER_RETRY_SLEEP_TIME = 1000;

		public FileInfo FileInfo
		{
			get
			{
				// The instance returned is the wrapped one itself, so wrappers built from it share
				// the same FileInfo.
				this._fileInfo.Refresh();
				return this._fileInfo;
			}
		}

		private AutoRefreshDirectoryInfo _arDirectoryInfo = null;

		/// <summary>
		/// Constructeur qui prend un FileInfo en argument.
		/// </summary>
		/// <param name="fileInfo">FileInfo à encapsuler.</param>
		public AutoRefreshFileInfo(FileInfo fileInfo)
		{
			this._fileInfo = fileInfo;
		}

		/// <summary>
		/// Constructeur qui prend le nom du fichier en argument.
		/// </summary>
		/// <param name="fileName">Nom de fichier complet à encapsuler.</param>
		public AutoRefreshFileInfo(String fileName)
		{
			this._fileInfo = new FileInfo(fileName);
		}

		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de l'Exists du FileInfo encapsulé.
		/// Gets a value indicating whether a file exists.
		/// </summary>
		public Boolean Exists
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.Exists;
			}
		}

		/// <summary>
		/// Rafraichit la propriété avant de retourner un objet FileName
		/// </summary>
		public FileName FileName
		{
			get
			{
				this._fileInfo.Refresh();
				return new FileName(this._fileInfo);
			}
		}

		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de FullName du FileInfo encapsulé.
		/// </summary>
		public String FullName
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.FullName;
			}
		}
		/// <summary>
		/// Gets an instance of the parent directory.
		/// </summary>
		public AutoRefreshDirectoryInfo Directory
		{
			get
			{
				// The parent wrapper is built on first use and reused while the file stays in that folder.
				if (this._arDirectoryInfo.HasValue() == false || this._arDirectoryInfo.FullName != this._fileInfo.DirectoryName)
					this._arDirectoryInfo = new AutoRefreshDirectoryInfo(this._fileInfo.Directory);
				
				return this._arDirectoryInfo;
			}
		}

		/// <summary>
		/// Gets a string representing the directory's full path.
		/// </summary>
		public String DirectoryName
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.DirectoryName;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de Name du FileInfo encapsulé.
		/// </summary>
		public String Name
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.Name;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de IsReadOnly du FileInfo encapsulé.
		/// Gets a value indicating whether the current file is read only.
		/// </summary>
		public Boolean IsReadOnly
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.IsReadOnly;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de l'extention du FileInfo encapsulé.
		/// Gets the string representing the extension part of the file.
		/// </summary>
		public String Extension
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.Extension;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de length du FileInfo encapsulé.
		/// Gets the size, in bytes, of the current file.
		/// </summary>
		public Int64 Length
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.Length;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de LastAccessTime du FileInfo encapsulé.
		/// Gets the time that the current file or directory was last accessed.
		/// </summary>
		public DateTime LastAccessTime
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.LastAccessTime;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de LastAccessTimeUtc du FileInfo encapsulé.
		/// Gets the time, in coordinated universal time (UTC), that the current file or directory was last accessed.
		/// </summary>
		public DateTime LastAccessTimeUtc
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.LastAccessTimeUtc;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de LastWriteTime du FileInfo encapsulé.
		/// Gets the time when the current file or directory was last written to.
		/// </summary>
		public DateTime LastWriteTime
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.LastWriteTime;
			}
		}
		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de LastWriteTimeUtc du FileInfo encapsulé.
		/// Gets the time, in coordinated universal time (UTC), when the current file or directory was last written to.
		/// </summary>
		public DateTime LastWriteTimeUtc
		{
			get
			{
				this._fileInfo.Refresh();
				return this._fileInfo.LastWriteTimeUtc;
			}
		}

		/// <summary>
		/// Appel la méthode Create du FileInfo encapsulé.
		/// Creates a file.
		/// </summary>
		/// <returns>Nouveau fichier.</returns>
		public FileStream Create()
		{
			return this._fileInfo.Create();
		}

		/// <summary>
		/// Creates a file.
		/// </summary>
		/// <param name="autocreatedir">S'il le répertoire parent n'existe pas, il est créé automatiquement.</param>
		/// <returns>Nouveau fichier ouvert.</returns>
		public FileStream Create(Boolean autocreatedir)
		{
			// The parent directory is created only when asked and only when it does not exist yet.
			// FileInfo.Create then creates the file, or truncates it if it exists.
			if (autocreatedir == true && this.Directory.Exists == false)
			{
				this.Directory.Create(true);
			}

			return this.Create();
		}

		/// <summary>
		/// Essaye de créer un fichier. Tente catch tout et retourne null si exception.
		/// </summary>
		/// <returns>Nouveau fichier ou null si exception.</returns>
		public FileStream TryCreate()
		{
			// Any failure, including access or path errors, yields null, and the caller gets no
			// reason.
			try
			{
				return this._fileInfo.Create();
			}
			catch (Exception)
			{
				return null;
			}
		}


		/// <summary>
		/// Called FileInfo.Open nothing special.
		/// </summary>
		/// <param name="mode">File mode.</param>
		/// <param name="access">Access types.</param>
		/// <param name="share">Share types.</param>
		/// <returns>New FileStream with specified parameters.</returns>
		public FileStream Open(FileMode mode, FileAccess access = FileAccess.ReadWrite, FileShare share = FileShare.None)
		{
			return this._fileInfo.Open(mode, access, share);
		}
		/// <summary>
		/// Tente d'ouvrir le fichier.
		/// </summary>
		/// <param name="mode">File mode.</param>
		/// <param name="access">Access types.</param>
		/// <param name="share">Share types.</param>
		/// <param name="nbRetry">Nombre d'essais avant d'abandonner.</param>
		/// <returns>FileStream ouvert ou null si echec</returns>
		public FileStream TryOpen(FileMode mode, FileAccess access = FileAccess.ReadWrite, FileShare share = FileShare.None, Int32 nbRetry = 3)
		{
			// A negative nbRetry retries without limit. With the default of 3, the open is
			// attempted up to four times with three pauses in between.
			Int32 retry = 0;

			while (nbRetry < 0 || retry <= nbRetry)
			{
				retry++;
				try
				{
					return this._fileInfo.Open(mode, access, share);
				}
				catch (Exception)
				{
					if (nbRetry >= 0 && retry > nbRetry)
					{
						return null;
					}

					// The pause is never below MAX_INTER_RETRY_SLEEP_TIME. Since 16·2^retry stays
					// under 1000 ms until retry reaches 6 (1024 ms), the first five pauses are all
					// one second.
					Thread.Sleep(System.Math.Max(MAX_INTER_RETRY_SLEEP_TIME, (Int32)(16 * System.Math.Pow(2.0, (Double)retry))));
				}
			}
			return null;
		}

		/// <summary>
		/// Delete the file.
		/// </summary>
		public void Delete()
		{
			this._fileInfo.Delete();
		}

		/// <summary>
		/// Tente de détruire le fichier.
		/// </summary>
		/// <param name="nbRetry">Nombre d'essais avant d'abandonner.</param>
		/// <returns>true si réussite ou false.</returns>
		public Boolean TryDelete(Int32 nbRetry = 3)
		{
			// Same retry rules as TryOpen: a negative nbRetry never stops, and 3 gives up to four
			// attempts.
			Int32 retry = 0;

			while (nbRetry < 0 || retry <= nbRetry)
			{
				retry++;
				try
				{
					// A file that is already gone counts as success, so true is returned when
					// there was nothing to delete.
					if (this.Exists)
						this._fileInfo.Delete();

					return true;
				}
				catch (Exception)
				{
					if (nbRetry >= 0 && retry > nbRetry)
					{
						return false;
					}

					Thread.Sleep(System.Math.Max(MAX_INTER_RETRY_SLEEP_TIME, (Int32)(16 * System.Math.Pow(2.0, (Double)retry))));
				}

			}
			return false;
		}

		/// <summary>
		/// Moves a specified file to a new location, providing the option to specify a new file name.
		/// </summary>
		/// <param name="destFileName">The path to move the file to, which can specify a different file name.</param>
		public void MoveTo(String destFileName)
		{
			this._fileInfo.MoveTo(destFileName);
		}

		/// <summary>
		/// Moves a specified file to a new location, providing the option to specify a new file name.
		/// </summary>
		/// <param name="destFile">The file to move the file to, specifying a different file name.</param>
		/// <param name="override">Si true le fichier existant sera d'abord supprimé.</param>
		public void MoveTo(AutoRefreshFileInfo destFile, Boolean @override = false)
		{
			// FileInfo.MoveTo fails when the destination exists, so overriding means deleting it
			// first. The delete and the move are two separate steps.
			if (@override == true)
			{
				if (destFile.Exists)
					destFile.Delete();
			}

			this._fileInfo.MoveTo(destFile.FullName);
		}

		/// <summary>
		/// Moves a specified file to a new location, providing the option to specify a new file name.
		/// </summary>
		/// <param name="destFile">The file to move the file to, specifying a different file name.</param>
		/// <param name="override">Si true le fichier existant sera d'abord supprimé.</param>
		public void MoveTo(FileInfo destFile, Boolean @override = false)
		{
			if (@override == true)
			{
				// The caller's FileInfo may hold stale state. Refreshing makes Exists reflect the
				// disk before deleting.
				destFile.Refresh();
				if (destFile.Exists)
					destFile.Delete();
			}

			this._fileInfo.MoveTo(destFile.FullName);
		}

		/// <summary>
		/// Copies an existing file to a new file, allowing the overwriting of an existing file.
		/// </summary>
		/// <param name="destFileName">The name of the new file to copy to.</param>
		/// <param name="overwrite">true to allow an existing file to be overwritten; otherwise, false.</param>
		/// <returns>A new file, or an overwrite of an existing file if overwrite is true. If the file exists and overwrite is false, an IOException is thrown.</returns>
		public FileInfo CopyTo(String destFileName, Boolean overwrite = false)
		{
			return this._fileInfo.CopyTo(destFileName, overwrite);
		}

		/// <summary>
		/// Copies an existing file to a new file, allowing the overwriting of an existing file.
		/// </summary>
		/// <param name="destFile">The file to copy to.</param>
		/// <param name="overwrite">true to allow an existing file to be overwritten; otherwise, false.</param>
		/// <returns>A new file, or an overwrite of an existing file if overwrite is true. If the file exists and overwrite is false, an IOException is thrown.</returns>
		public FileInfo CopyTo(AutoRefreshFileInfo destFile, Boolean overwrite = false)
		{
			return this._fileInfo.CopyTo(destFile.FullName, overwrite);
		}

		/// <summary>
		/// Copies an existing file to a new file, allowing the overwriting of an existing file.
		/// </summary>
		/// <param name="destFile">The file to copy to.</param>
		/// <param name="overwrite">true to allow an existing file to be overwritten; otherwise, false.</param>
		/// <returns>A new file, or an overwrite of an existing file if overwrite is true. If the file exists and overwrite is false, an IOException is thrown.</returns>
		public FileInfo CopyTo(FileInfo destFile, Boolean overwrite = false)
		{
			return this._fileInfo.CopyTo(destFile.FullName, overwrite);
		}


		/// <summary>
		/// Determines whether the file is within the specified directory or one of its child directories.
		/// </summary>
		/// <param name="parentDir">Directory to verify.</param>
		/// <returns>True if within the specified directory.</returns>
		public bool IsChildOf(AutoRefreshDirectoryInfo parentDir)
		{
			DirectoryInfo dir = this._fileInfo.Directory;

			// The test is a case-insensitive prefix match on the full directory paths, each ended by a
			// separator so that a sibling such as "dossier2" is not taken for a child of "dossier".
			return (dir.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(parentDir.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Create temporary file.
		/// </summary>
		/// <returns>Fichier temporaire.</returns>
		public static AutoRefreshFileInfo CreateTemporaryFile()
		{
			// Path.GetTempFileName already creates an empty file on disk, so the returned file
			// exists.
			return new AutoRefreshFileInfo(Path.GetTempFileName());
		}


		public Int32 CompareTo(AutoRefreshFileInfo other)
		{
			// Paths are lowered before comparing, so two spellings that differ only in case
			// compare equal. other must not be null.
			return this.FullName.ToLower().CompareTo(other.FullName.ToLower());
		}

		public Int32 CompareTo(System.IO.FileInfo other)
		{
			return this.FullName.ToLower().CompareTo(other.FullName.ToLower());
		}

		public Boolean Equals(AutoRefreshFileInfo other)
		{
			// Equality follows CompareTo, so it is case-insensitive too.
			return (this.CompareTo(other) == 0);
		}

		public Boolean Equals(System.IO.FileInfo other)
		{
			return (this.CompareTo(other) == 0);
		}

		#region Overload

		public override String ToString()
		{
			return this.FileInfo.ToString();
		}

		#endregion

		#region MD5 Utile

		public Boolean TryComputeMD5(out String md5)
		{
			md5 = null;

			try
			{
				// Any failure, such as a locked or missing file, yields false with md5 left null.
				md5 = this.FileInfo.MD5();
				return true;
			}
			catch { return false; }
		}

		public String MD5
		{
			get
			{
				return this.FileInfo.MD5();
			}
		}

		#endregion

		#region Utile

		public static AutoRefreshFileInfo For(String path)
		{
			return new AutoRefreshFileInfo(path);
		}

		public static AutoRefreshFileInfo For(FileName fileName)
		{
			return new AutoRefreshFileInfo(fileName.Name);
		}


		public static AutoRefreshFileInfo Of(String path)
		{
			return new AutoRefreshFileInfo(path);
		}

		public static AutoRefreshFileInfo Of(FileName fileName)
		{
			return new AutoRefreshFileInfo(fileName.Name);
		}
		#endregion
	}

	public static class AutoRefreshFileInfoEx
	{
		public static AutoRefreshFileInfo AsAutoRefreshFileInfo(this FileInfo fi)
		{
			if (fi == null)
				return null;

			return new AutoRefreshFileInfo(fi);
		}
	}
}
