using System;

namespace DalroVio.IO
{
	/// <summary>
	/// Temporary files and folders of the application, all kept under one folder of the system
	/// temporary path, named after the running process.
	/// </summary>
	public static class TempManager
	{
		/// <summary>
		/// Returns the application's temporary folder, creating it when missing.
		/// </summary>
		public static string GetTempFolder()
		{
			var name = System.IO.Path.GetFileNameWithoutExtension(Environment.ProcessPath) ?? AppDomain.CurrentDomain.FriendlyName;
			var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.IsNullOrEmpty(name) ? "DalroVio" : name);

			Directory.Ensure(folder);

			return folder;
		}

		/// <summary>
		/// Returns the path of a not yet existing file of the temporary folder with the given
		/// extension (with or without the leading dot).
		/// </summary>
		public static string GetUniqueTempFileName(string extension)
		{
			extension = string.IsNullOrEmpty(extension) || extension.StartsWith(".") ? extension ?? string.Empty : "." + extension;

			string path;

			do
			{
				path = System.IO.Path.Combine(GetTempFolder(), Guid.NewGuid().ToString("N") + extension);
			}
			while (System.IO.File.Exists(path) || System.IO.Directory.Exists(path));

			return path;
		}

		/// <summary>
		/// Creates a new, empty folder inside the temporary folder and returns its path.
		/// </summary>
		public static string GetUniqueTempFolder()
		{
			var folder = GetUniqueTempFileName(string.Empty);

			System.IO.Directory.CreateDirectory(folder);

			return folder;
		}
	}
}
