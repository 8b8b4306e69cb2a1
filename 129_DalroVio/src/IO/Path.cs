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
}
}
