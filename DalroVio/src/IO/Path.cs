using System;
using System.IO;
using System.Reflection.PortableExecutable;

namespace DalroVio.IO
{
	///<summary>
	/// Defines path checks and shorthands
	///</summary>
	public static class Path
	{
		/// <summary>
		/// Returns the directory part of the path, ending with a directory separator or not as
		/// asked, so it can be compared with directory paths written either way.
		/// </summary>
		public static string GetDirectoryName(string path, bool endsWithSlash)
		{
			var directory = System.IO.Path.GetDirectoryName(path) ?? string.Empty;
			var hasSlash = System.IO.Path.EndsInDirectorySeparator(directory);

			if (endsWithSlash && !hasSlash)
			{
				return directory + System.IO.Path.DirectorySeparatorChar;
			}

			return !endsWithSlash && hasSlash ? System.IO.Path.TrimEndingDirectorySeparator(directory) : directory;
		}

		/// <summary>
		/// True when the path is not empty, has no invalid character and can be made absolute.
		/// </summary>
		public static bool IsValid(string path)
		{
			if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
			{
				return false;
			}

			try
			{
				System.IO.Path.GetFullPath(path);
				return true;
			}
			catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException || ex is System.Security.SecurityException)
			{
				return false;
			}
		}

		/// <summary>
		/// True when the file is a portable executable that carries .NET metadata, i.e. a managed
		/// assembly; false for native libraries, other files and unreadable files.
		/// </summary>
		public static bool IsAssemblyFile(string path)
		{
			try
			{
				using var stream = System.IO.File.OpenRead(path);
				using var reader = new PEReader(stream);

				return reader.HasMetadata;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is BadImageFormatException || ex is ArgumentException || ex is NotSupportedException)
			{
				return false;
			}
		}
	
		/// <summary>
		/// The path with every '\\' and '/' turned into this system's directory separator, so a
		/// path written on another OS can be split and combined here.
		/// </summary>
		public static string NormalizeSeparators(string path)
		{
			return path?.Replace('\\', System.IO.Path.DirectorySeparatorChar).Replace('/', System.IO.Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// True when the name is not blank and has no character that a file name cannot hold
		/// (directory separators included).
		/// </summary>
		public static bool IsValidFileName(this string fileName)
		{
			return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
		}

		/// <summary>
		/// True when the path is not blank, holds no character a path cannot hold and ends in a
		/// valid file name.
		/// </summary>
		public static bool IsValidFilePath(this string filePath)
		{
			return !string.IsNullOrWhiteSpace(filePath) &&
				filePath.IndexOfAny(System.IO.Path.GetInvalidPathChars()) < 0 &&
				IsValidFileName(System.IO.Path.GetFileName(filePath));
		}

		/// <summary>
		/// The name itself when it can be used as a file name, else the fallback name (e.g. a blank
		/// or path-like setting gives the default name instead).
		/// </summary>
		public static string EnsureFileName(this string name, string fallback)
		{
			return IsValidFileName(name) ? name : fallback;
		}

		/// <summary>
		/// The name with every character a file name cannot hold replaced by the replacement text.
		/// </summary>
		public static string EnsureValidFileName(string fileName, string replacement = "_")
		{
			var invalid = System.IO.Path.GetInvalidFileNameChars();
			var builder = new System.Text.StringBuilder(fileName.Length);

			foreach (var c in fileName)
			{
				if (Array.IndexOf(invalid, c) >= 0)
				{
					builder.Append(replacement);
				}
				else
				{
					builder.Append(c);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// A file name (no extension) made from the time, sortable and free of characters a file name
		/// may not hold.
		/// </summary>
		public static string GetTimeBasedFileName(DateTime time)
		{
			return time.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A full path in the directory, with a new random name and the given extension (".tmp"
		/// or "" as well), of a file that does not exist yet.
		/// </summary>
		public static string GetUniqueFileName(string directory, string extension)
		{
			string path;

			do
			{
				path = System.IO.Path.Combine(directory, Guid.NewGuid().ToString("N") + extension);
			}
			while (System.IO.File.Exists(path) || System.IO.Directory.Exists(path));

			return path;
		}

		/// <summary>
		/// The path itself when nothing exists there, else the first free "name (n).ext" beside
		/// it; null when none of the numbered names is free.
		/// </summary>
		public static string FindFreeFilePath(string filePath)
		{
			var directory = System.IO.Path.GetDirectoryName(filePath) ?? string.Empty;

			return FindFreeFilePath(directory, System.IO.Path.GetFileNameWithoutExtension(filePath), System.IO.Path.GetExtension(filePath));
		}

		/// <summary>
		/// The first free path among "name.ext", "name (1).ext", "name (2).ext"... in the
		/// directory; null when none of them is free.
		/// </summary>
		public static string FindFreeFilePath(string directory, string name, string extension)
		{
			for (var i = 0; i < 10000; i++)
			{
				var path = System.IO.Path.Combine(directory, (i == 0 ? name : name + " (" + i + ")") + extension);

				if (!System.IO.File.Exists(path) && !System.IO.Directory.Exists(path))
				{
					return path;
				}
			}

			return null;
		}

		/// <summary>
		/// The path relative to the application's folder when it lies below it; otherwise (or for an empty path) the path unchanged.
		/// </summary>
		public static string TryMakeRelative(string path)
		{
			if (string.IsNullOrEmpty(path) || !System.IO.Path.IsPathRooted(path))
			{
				return path;
			}

			var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
			var relative = System.IO.Path.GetRelativePath(baseDirectory, path);
			return relative.StartsWith("..", StringComparison.Ordinal) || System.IO.Path.IsPathRooted(relative) ? path : relative;
		}
	}
}
