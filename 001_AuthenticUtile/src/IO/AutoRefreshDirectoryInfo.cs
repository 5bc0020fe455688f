using System;
using System.IO;

namespace Authentic.Utile.IO
{
	/// <summary>
	/// Wraps a DirectoryInfo and calls Refresh before each property read, like AutoRefreshFileInfo
	/// does for files.
	/// </summary>
	public class AutoRefreshDirectoryInfo
	// Rafraichir avant chaque utilisation les membres de la classe DirectoryInfo
	{
		private DirectoryInfo _directoryInfo;

		public DirectoryInfo DirectoryInfo
		{
			get
			{
				this._directoryInfo.Refresh();
				return this._directoryInfo;
			}
		}

		/// <summary>
		/// Constructeur qui prend un DirectoryInfo en argument.
		/// </summary>
		/// <param name="directoryInfo">DirectoryInfo à encapsuler.</param>
		public AutoRefreshDirectoryInfo(DirectoryInfo directoryInfo)
		{
			this._directoryInfo = directoryInfo;
		}

		/// <summary>
		/// Constructeur qui prend le nom du répertoire en argument.
		/// </summary>
		/// <param name="directoryName">Nom de répertoire complet à encapsuler.</param>
		public AutoRefreshDirectoryInfo(String directoryName)
		{
			this._directoryInfo = new DirectoryInfo(directoryName);
		}

		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de l'Exists du DirectoryInfo encapsulé.
		/// </summary>
		public Boolean Exists
		{
			get
			{
				this._directoryInfo.Refresh();
				return this._directoryInfo.Exists;
			}
		}

		/// <summary>
		/// Rafraichit la propriété avant de retourner la valeur de FullName du DirectoryInfo encapsulé.
		/// </summary>
		public String FullName
		{
			get
			{
				this._directoryInfo.Refresh();
				return this._directoryInfo.FullName;
			}
		}

		/// <summary>
		/// Creates the directory.
		/// </summary>
		/// <param name="autocreatedir">Si le répertoire parent n'existe pas, il est créé automatiquement.</param>
		public void Create(Boolean autocreatedir)
		{
			DirectoryHelper.Create(this._directoryInfo, autocreatedir);
		}
	}

	public static class AutoRefreshDirectoryInfoEx
	{
		public static AutoRefreshDirectoryInfo AsAutoRefreshDirectoryInfo(this DirectoryInfo di)
		{
			if (di == null)
				return null;

			return new AutoRefreshDirectoryInfo(di);
		}
	}
}
