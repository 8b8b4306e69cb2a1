using DalroVio.Collections.Threading;
using DalroVio.IO;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows
{
	using Caliburn.Micro;
	using Diagnostics.Logging;
	using DalroVio.Extensions;
	using MVVM.Interfaces;
	using System;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;

	/// <summary>
	/// Base <see cref="IProvideStatusLibrary{T}"/> providing physical status library integration methods.
	/// </summary>
	public abstract class BasePhysicalStatusLibraryProvider<T> : BaseStatusLibraryProvider<T>
	{
		/// <summary>
		/// Contains a library info
		/// </summary>
		protected class LibraryInfo
		{
			#region Properties

			/// <summary>
			/// Path
			/// </summary>
			public string Path { get; private set; }

			/// <summary>
			/// IsUserLibrary
			/// </summary>
			public bool IsUserLibrary { get; private set; }

			/// <summary>
			/// IsOpenTarget
			/// </summary>
			public bool IsOpenTarget { get; private set; }

			/// <summary>
			/// Recursive
			/// </summary>
			public bool Recursive { get; private set; }

			#endregion

			/// <summary>
			/// Initializes a new instance of the <see cref="LibraryInfo"/> class.
			/// </summary>
			/// <param name="path">The library path to store</param>
			/// <param name="isUserLibrary">Whether it is a user library</param>
			/// <param name="isOpenTarget">Whether it is the open target</param>
			/// <param name="recursive">Whether to load recursively all library files or simply first level</param>
			public LibraryInfo(string path, bool isUserLibrary, bool isOpenTarget, bool recursive)
			{
				Path = path;
				IsUserLibrary = isUserLibrary;
				IsOpenTarget = isOpenTarget;
				Recursive = recursive;
			}
		}

		/// <summary>
		/// Keyed by the exact path string, so the same folder written differently is stored twice.
		/// </summary>
		private readonly Dictionary<string, LibraryInfo> m_librariesInfos;

		/// <summary>
		/// Gets the libraries infos
		/// </summary>
		protected IEnumerable<LibraryInfo> LibrariesInfos
		{
			get { return m_librariesInfos.Values; }
		}

		private IFileTypeManager m_fileTypeManager;

		/// <summary>
		/// The file type manager instance
		/// </summary>
		public IFileTypeManager FileTypeManager
		{
			// Resolved lazily from the IoC container on first use and cached afterwards.
			get { return m_fileTypeManager ?? (m_fileTypeManager = IoC.Get<IFileTypeManager>()); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasePhysicalStatusLibraryProvider{T}"/> class.
		/// </summary>
		protected BasePhysicalStatusLibraryProvider()
		{
			m_librariesInfos = new Dictionary<string, LibraryInfo>();
		}

		#region Protected Helpers

		/// <summary>
		/// Adds a new library
		/// </summary>
		/// <param name="path">The path of the library to add</param>
		/// <param name="isUser">Whether it is a user library</param>
		/// <param name="isOpenTarget">Whether it is the open target for open command</param>
		/// <param name="recursive">Whether to load recursively all library files or simply first level</param>
		/// <returns>True in case of success or he library identified by given path is already loaded; otherwise false</returns>
		/// <exception cref="DirectoryNotFoundException">
		/// The directory denoted by path is not found
		/// </exception>
		protected bool AddLibrary(string path, bool isUser, bool isOpenTarget, bool recursive)
		{
			// A path already registered returns true and keeps its first flags; later flags are
			// ignored.
			if (m_librariesInfos.ContainsKey(path))
				return true;

			// Only existing folders can be registered; the check runs once, at registration.
			if (!Directory.Exists(path))
				throw new DirectoryNotFoundException();

			var libraryInfo = new LibraryInfo(path, isUser, isOpenTarget, recursive);
			m_librariesInfos.Add(path, libraryInfo);

			return true;
		}

		/// <summary>
		/// Loads additional libraries
		/// </summary>
		protected virtual void LoadAdditionalLibraries()
		{

		}

		/// <summary>
		/// Loads all the libraries.
		/// </summary>
		protected void LoadLibraries()
		{
			// Libraries load in dictionary enumeration order, followed by any the subclass adds.
			foreach (var libraryInfo in LibrariesInfos)
			{
				LoadLibrary(libraryInfo.Path, libraryInfo.IsUserLibrary, libraryInfo.Recursive);
			}

			LoadAdditionalLibraries();
		}

		/// <summary>
		/// Loads a library located on the given path specified.
		/// </summary>
		/// <param name="path">The path from which to load the library.</param>
		/// <param name="isUser">Whether it is a user library</param>
		/// <param name="recursive">Whether to load recursively all library files or simply first level</param>
		protected void LoadLibrary(string path, bool isUser, bool recursive)
		{
			TraceExecution("Loading library from path: " + path, LogMessageType.DebugSdk);
			// A registered folder that has since been deleted is skipped without logging an error.
			if (!Directory.Exists(path))
				return;

			List<string> files;
			try
			{
				// A failure to list files abandons only this library; others still load.
				files = InnerLoadLibraryFiles(path, isUser, recursive);
			}
			catch (Exception ex)
			{
				TraceExecution(ex.GetLogMessage("Load library files from path " + path + " failed!"), LogMessageType.Error);
				return;
			}

			TraceExecution(files.Count + " files found in path: " + path, LogMessageType.DebugSdk);

			if (files.Count == 0)
				return;

			// sort from internal to user libraries to ensure user libraries override internal ones
			files.Sort();

			var loadedFiles = new ThreadSafeDictionary<string, T>();
			// Files are deserialized in parallel, so InnerLoadFileData must tolerate concurrent
			// calls.
			Parallel.ForEach(files, filePath =>
			{
				T fileData;
				// Files that fail to deserialize are logged and skipped; the rest still load.
				if (!InnerLoadFileData(filePath, out fileData))
				{
					TraceExecution("Failed to deserialize file: " + filePath, LogMessageType.Warning);
					return;
				}

				loadedFiles.Add(filePath, fileData);
			});

			TraceExecution(loadedFiles.Count + " files deserialized from path: " + path, LogMessageType.DebugSdk);

			var successCount = 0;
			// Rows are added one by one on this thread, in the dictionary's enumeration order
			// rather than the sorted order.
			foreach (var elementToAdd in loadedFiles)
			{
				if (!AddNewRow(elementToAdd.Value, elementToAdd.Key, isUser))
					TraceExecution("Add row failed for file: " + elementToAdd.Key, LogMessageType.Warning);

				// Counts every attempt, including rows that failed to add, so the logged total can
				// exceed the rows actually added.
				successCount++;
			}

			TraceExecution(successCount + " library rows added from path: " + path, LogMessageType.DebugSdk);
		}

		/// <summary>
		/// Adds a file to the table
		/// </summary>
		/// <param name="data">The deserialized data of that file</param>
		/// <param name="filePath">File path</param>
		/// <param name="isUserLibrary">Whether it is a user library</param>
		/// <returns>True on success, false otherwise</returns>
		protected abstract bool AddNewRow(T data, string filePath, bool isUserLibrary);

		/// <summary>
		/// Loads file data from the given file path
		/// </summary>
		/// <param name="filePath">The path of the file to deserialize</param>
		/// <param name="data">The data of the file</param>
		/// <returns>True in case of success; otherwise false</returns>
		protected abstract bool InnerLoadFileData(string filePath, out T data);

		/// <summary>
		/// Loads all file on a given library path
		/// </summary>
		/// <param name="path">Library path to load</param>
		/// <param name="isUser">Whether it is a user library</param>
		/// <param name="recursive">Whether to load recursively all library files or simply first level</param>
		/// <returns>A list of speaker file names</returns>
		protected abstract List<string> InnerLoadLibraryFiles(string path, bool isUser, bool recursive);

		#endregion

		#region Public Interface

		/// <summary>
		/// Adds a physical library
		/// </summary>
		/// <param name="path">The path of the library to add</param>
		/// <returns>True in case of success or he library identified by given path is already loaded; otherwise false</returns>
		/// <exception cref="System.IO.DirectoryNotFoundException">
		/// The directory denoted by path is not found
		/// </exception>
		public bool AddLibrary(string path)
		{
			// Public additions are always user libraries, never the open target.
			return AddLibrary(path, true);
		}

		/// <summary>
		/// Adds a physical library
		/// </summary>
		/// <param name="path">The path of the library to add</param>
		/// <param name="recursive">Whether to load recursively all library files or simply first level</param>
		/// <returns>True in case of success or he library identified by given path is already loaded; otherwise false</returns>
		/// <exception cref="System.IO.DirectoryNotFoundException">
		/// The directory denoted by path is not found
		/// </exception>
		public bool AddLibrary(string path, bool recursive)
		{
			return AddLibrary(path, true, false, recursive);
		}

		/// <inheritdoc/>
		public sealed override void OpenLibrary()
		{
			TraceExecution("Open library", LogMessageType.DebugSdk);
			// Prefers the library marked as open target, otherwise the first registered one;
			// nothing happens when none is registered.
			var lib = LibrariesInfos.FirstOrDefault(x => x.IsOpenTarget);
			if (lib == null)
			{
				lib = LibrariesInfos.FirstOrDefault();
				if (lib == null)
				{
					TraceExecution("Open library failed", LogMessageType.DebugSdk);
					return;
				}
			}

			IoC.Get<IOpenFolderService>().OpenFolder(lib.Path);
		}

		/// <inheritdoc/>
		public sealed override void RefreshLibrary()
		{
			// Holds the table lock through the whole reload, so readers such as
			// SafeCopyStatusLibrary wait until loading completes.
			lock (StatusLibraryLock)
			{
				TraceExecution("Refreshing library", LogMessageType.DebugSdk);
				// Rows are copied into an array first because removing from the collection while
				// enumerating it would throw.
				foreach (DataRow row in StatusLibrary.Rows.ToArray<DataRow>())
				{
					StatusLibrary.Rows.Remove(row);
				}

				LoadLibraries();
			}
		}

		/// <summary>
		/// Remove a library
		/// </summary>
		/// <param name="path">The path of the library to remove</param>
		/// <returns>True in case of success; otherwise false</returns>
		public bool RemoveLibrary(string path)
		{
			// Only unregisters the path; its rows stay in the table until the next refresh.
			return m_librariesInfos.Remove(path);
		}

		/// <inheritdoc/>
		public sealed override bool TryLoadFile(string filePath, bool overwrite)
		{
			// The first library whose path is a plain string prefix of the file wins, so a folder
			// named like a prefix of another can match.
			var libInfo = LibrariesInfos.FirstOrDefault(x => filePath.StartsWith(x.Path));
			if (libInfo == null)
				return false;

			// Rows.Find needs the table to have a primary key, which is expected to be the file
			// path.
			var rowToRemove = StatusLibrary.Rows.Find(filePath);
			if (rowToRemove != null)
			{
				// Without overwrite an existing row blocks the load and the method returns false.
				if(overwrite)
					SafeRowRemove(rowToRemove);
				else
					return false;
			}

			// If this load fails after the old row was removed, that row is left out of the table.
			if (!InnerLoadFileData(filePath, out var fileData))
				return false;

			return AddNewRow(fileData, filePath, libInfo.IsUserLibrary);
		}

		/// <summary>
		/// Only the statuses of a user library can be removed; the library of a key is found as in
		/// TryLoadFile, by its path prefix.
		/// </summary>
		protected override bool CanRemoveStatus(string key)
		{
			var libInfo = LibrariesInfos.FirstOrDefault(x => key.StartsWith(x.Path));
			return libInfo != null && libInfo.IsUserLibrary;
		}

		#endregion
	}
}
