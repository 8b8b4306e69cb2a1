using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.IO
{
	///<summary>
	/// Defines directory operation shorthands
	///</summary>
	public static class Directory
	{
		/// <summary>
		/// Creates the directory, and any missing parent, when it does not exist yet.
		/// </summary>
		/// <param name="path">Path of the directory.</param>
		public static void Ensure(string path)
		{
			if (!System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);
			}
		}

		/// <summary>
		/// Creates a new, empty folder in the application's temporary folder and returns its path.
		/// </summary>
		public static string CreateTemporaryDirectory()
		{
			return TempManager.GetUniqueTempFolder();
		}

		/// <summary>
		/// Tries to delete the directory at the specified path, with its contents when
		/// <paramref name="recursive" /> is set.
		/// </summary>
		/// <returns>True if the directory is gone (or was not there). False if it could not be deleted.</returns>
		public static bool TryDelete(string path, bool recursive = false)
		{
			try
			{
				if (System.IO.Directory.Exists(path))
					System.IO.Directory.Delete(path, recursive);
				return true;
			}
			catch (Exception exc)
			{
				// As in File.TryDelete, every exception becomes a logged warning and a false result.
				LogManager.WriteWarning(exc.GetLogMessage("Handled exception in tryDelete"));
				return false;
			}
		}

		/// <summary>
		/// Creates the directory, and any missing parent, when it does not exist yet.
		/// </summary>
		/// <returns>True if the directory exists afterwards. False if it could not be created.</returns>
		public static bool TryEnsure(string path)
		{
			try
			{
				Ensure(path);
				return true;
			}
			catch (Exception exc)
			{
				LogManager.WriteWarning(exc.GetLogMessage("Handled exception in TryEnsure"));
				return false;
			}
		}

		/// <summary>
		/// Returns the files of the directory (not of its subfolders) whose names match any of the
		/// wildcards; a file matching more than one wildcard is returned once.
		/// </summary>
		/// <param name="path">Path of the directory.</param>
		/// <param name="wildcards">Search patterns, e.g. "*.pam".</param>
		public static IEnumerable<string> EnumerateFiles(string path, string[] wildcards)
		{
			return wildcards.SelectMany(w => System.IO.Directory.EnumerateFiles(path, w)).Distinct();
		}

		/// <summary>
		/// The files matching <paramref name="searchPattern" /> in each of the folders, folder by folder;
		/// folders that do not exist are skipped.
		/// </summary>
		public static string[] GetFilesFromFolders(string searchPattern, string[] folders)
		{
			return folders.Where(System.IO.Directory.Exists).SelectMany(folder => System.IO.Directory.GetFiles(folder, searchPattern)).ToArray();
		}

		/// <summary>
		/// Tries to copy the files of a directory into another one, which is created if missing.
		/// </summary>
		/// <param name="sourcePath">Path of the existing directory.</param>
		/// <param name="destPath">Path of the directory that receives the copies.</param>
		/// <param name="recursive">True to copy the subfolders and their contents too.</param>
		/// <param name="overwrite">True to overwrite files already present. False to fail on them.</param>
		/// <returns>True if every file was copied. False if not.</returns>
		public static bool TryCopy(string sourcePath, string destPath, bool recursive = true, bool overwrite = false)
		{
			try
			{
				copy(new System.IO.DirectoryInfo(sourcePath), destPath, recursive, overwrite);
				return true;
			}
			catch (Exception exc)
			{
				// As in File.TryCopy, every exception becomes a logged warning and a false result.
				LogManager.WriteWarning(exc.GetLogMessage("Handled exception in TryCopy"));
				return false;
			}
		}

		private static void copy(System.IO.DirectoryInfo source, string destPath, bool recursive, bool overwrite)
		{
			if (!source.Exists)
				throw new System.IO.DirectoryNotFoundException($"Directory not found: '{source.FullName}'");

			Ensure(destPath);

			foreach (var file in source.GetFiles())
				file.CopyTo(System.IO.Path.Combine(destPath, file.Name), overwrite);

			if (recursive)
			{
				foreach (var dir in source.GetDirectories())
					copy(dir, System.IO.Path.Combine(destPath, dir.Name), true, overwrite);
			}
		}

		/// <summary>
		/// The files of the directory matching <paramref name="searchPattern" />, as FileInfo objects.
		/// </summary>
		public static IEnumerable<System.IO.FileInfo> GetFileInfos(string path, string searchPattern, System.IO.SearchOption searchOption)
		{
			return new System.IO.DirectoryInfo(path).GetFiles(searchPattern, searchOption);
		}

		/// <summary>
		/// Orders files by creation time, oldest first.
		/// </summary>
		public sealed class FileCreationTimeComparer : IComparer<System.IO.FileInfo>
		{
			public static readonly FileCreationTimeComparer Default = new FileCreationTimeComparer();

			public int Compare(System.IO.FileInfo x, System.IO.FileInfo y)
			{
				return x.CreationTimeUtc.CompareTo(y.CreationTimeUtc);
			}
		}
	}
}
