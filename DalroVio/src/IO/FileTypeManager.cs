/*
 * Keeps a registry that maps group keys, after CleanKey strips any " [" suffix, to
 * FileTypeHandlerGroup instances. Each group maps a trimmed, lower-cased extension to a handler
 * and holds a fixed set of data types that every handler added to it must support. A group is
 * created by Register with explicit types, or when its first handler is registered, using that
 * handler's types. Queries clean the key, find the group and keep only handlers able to import or
 * export. TryImport and TryExport pick a handler by extension and return null when none matches.
 * Writes check without a lock, take a write token and check again before changing anything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.IO
{
	/// <summary>
	/// Allows to manage a global registry of supported file types within the scope of a software domain.
	/// </summary>
	public class FileTypeManager : IFileTypeManager
	{
		/// <summary>
		/// A dictionary of handlers keyed by extension, plus the data types fixed when the group is
		/// built; Register refuses a handler that lacks any of those types.
		/// </summary>
		public class FileTypeHandlerGroup : ThreadSafeDictionary<string, IFileTypeHandler>
		{
			#region Fields

			/// <summary>
			/// Set once in the constructor and never empty, null-free or duplicated afterwards.
			/// </summary>
			private readonly Type[] m_SupportedTypes;
			#endregion

			#region Properties

			public IEnumerable<Type> SupportedDataTypes
			{
				get
				{
					return m_SupportedTypes.AsReadOnly();
				}
			}
			#endregion

			/// <summary>
			/// Throws on a null array, a null element or an empty array; duplicates are dropped, so
			/// (string, string, int) is stored as (string, int).
			/// </summary>
			public FileTypeHandlerGroup(params Type[] supportedTypes)
			{
				supportedTypes = _ValidateAndPurgeSupportedTypes(supportedTypes);

				m_SupportedTypes = supportedTypes;
			}

			#region Methods

			/// <summary>
			/// A handler is listed for Import only if CanImport is set and for Export only if
			/// CanExport is set; any other dialog type yields nothing.
			/// </summary>
			private IEnumerable<IFileTypeHandler> getHandlers(FileDialogType dialogType)
			{
				return Values
					.Where(entry => (dialogType == FileDialogType.Import && entry.CanImport) ||
									(dialogType == FileDialogType.Export && entry.CanExport));
			}

			public IEnumerable<string> GetDialogExtensions(FileDialogType dialogType)
			{
				return getHandlers(dialogType).Select(e => e.Extension);
			}

			/// <summary>
			/// Each handler builds its own filter string for the requested dialog type;
			/// TryGetDialogFilter later merges them.
			/// </summary>
			public IEnumerable<string> GetDialogFilters(FileDialogType dialogType)
			{
				return getHandlers(dialogType).Select(e => e.GetDialogFilter(dialogType));
			}
			#endregion
		}


		#region Instancing

		/// <summary>
		/// The shared instance is created by the nested class's static initializer and uses the
		/// default merger.
		/// </summary>
		public static FileTypeManager Default => Instancer._Instance;

		private static class Instancer
		{
			#region Fields

			/// <summary>
			/// Passing null makes the constructor fall back to DefaultMergeFileDialogFilters.
			/// </summary>
			internal static readonly FileTypeManager _Instance  = new FileTypeManager(null);
			#endregion
		}
		#endregion

		#region Fields

		private readonly FileDialogFiltersMerger                                        m_FileDialogFiltersMerger;
		/// <summary>
		/// Maps the cleaned group key to its group.
		/// </summary>
		private readonly ThreadSafeDictionary<string, FileTypeHandlerGroup> m_Register;
		#endregion

		#region Properties

		public IEnumerable<string> FileTypeGroupKeys => m_Register.Keys;
		#endregion

		public FileTypeManager(FileDialogFiltersMerger? fileDialogFiltersMerger = null)
		{
			m_Register = new ThreadSafeDictionary<string, FileTypeHandlerGroup>();
			m_FileDialogFiltersMerger = fileDialogFiltersMerger ?? new FileDialogFiltersMerger(DefaultMergeFileDialogFilters);
		}

		#region Methods

		/// <summary>
		/// Nulls are checked before Distinct, so the reported index refers to the caller's own
		/// array.
		/// </summary>
		internal static Type[] _ValidateAndPurgeSupportedTypes(Type[] supportedTypes)
		{
			if (supportedTypes == null)
			{
				throw new ArgumentNullException(nameof(supportedTypes));
			}

			for (var i = 0; i < supportedTypes.Length; i++)
			{
				if (supportedTypes[i] == null)
				{
					throw new ArgumentNullException($"{nameof(supportedTypes)}[{i}]",
													"The collection of supported types must not contain null values");
				}
			}

			supportedTypes = supportedTypes.Distinct().AsArray();

			if (supportedTypes.Length == 0)
			{
				throw new ArgumentException("At least a not-null Type must be provided",
											nameof(supportedTypes));
			}

			return supportedTypes;
		}

		/// <summary>
		/// A null sequence gives an empty string; otherwise the filters go to ToSequenceString with
		/// "|" and two empty strings, and null filters become empty strings.
		/// </summary>
		private static string DefaultMergeFileDialogFilters(IEnumerable<string> dialogFilters)
		{
			if (dialogFilters == null)
			{
				return string.Empty;
			}

			return dialogFilters.ToSequenceString
			(
				string.Empty,
				string.Empty,
				"|",
				e => e ?? string.Empty
			);
		}

		/// <summary>
		/// Extra types on the handler are allowed: group {string} accepts a handler with {string,
		/// int} but refuses one with only {int}.
		/// </summary>
		private static bool CheckGroupDataTypesAreSupported(FileTypeHandlerGroup group, IFileTypeHandler entry)
		{
			foreach (Type type in group.SupportedDataTypes)
			{
				if (!entry.SupportedDataTypes.Contains(type))
				{
					return false;
				}
			}
			return true;
		}

		public bool CanImport<T>(string fileTypeGroupKey)
		{
			return CanImport(fileTypeGroupKey, typeof(T));
		}

		/// <summary>
		/// True only if some importing handler in the group lists dataType itself; the match uses
		/// type equality, not assignability. An unknown group gives false.
		/// </summary>
		public bool CanImport(string fileTypeGroupKey, Type dataType)
		{
			if (m_Register.TryGetValue(CleanKey(fileTypeGroupKey), out var group))
			{
				return group.Values
					.Where(entry => entry.CanImport)
					.Any(entry => entry.SupportedDataTypes.Contains(dataType));
			}
			return false;
		}

		/// <summary>
		/// Same group lookup, but ignores data types.
		/// </summary>
		public bool CanImport(string fileTypeGroupKey)
		{
			if (m_Register.TryGetValue(CleanKey(fileTypeGroupKey), out var group))
			{
				return group.Values.Any(entry => entry.CanImport);
			}
			return false;
		}

		public bool CanExport<T>(string fileTypeGroupKey)
		{
			return CanExport(fileTypeGroupKey, typeof(T));
		}

		/// <summary>
		/// Export counterpart of the typed CanImport check.
		/// </summary>
		public bool CanExport(string fileTypeGroupKey, Type dataType)
		{
			if (m_Register.TryGetValue(CleanKey(fileTypeGroupKey), out var group))
			{
				return group.Values
					.Where(entry => entry.CanExport)
					.Any(entry => entry.SupportedDataTypes.Contains(dataType));
			}
			return false;
		}

		public bool CanExport(string fileTypeGroupKey)
		{
			if (m_Register.TryGetValue(CleanKey(fileTypeGroupKey), out var group))
			{
				return group.Values.Any(entry => entry.CanExport);
			}
			return false;
		}

		/// <summary>
		/// Cuts at the first " [" so a decorated display key finds its stored group: "Images [png,
		/// jpg]" becomes "Images". Keys without it are returned unchanged.
		/// </summary>
		public string CleanKey(string dirtyKey)
		{
			var cleanKey = dirtyKey;

			if (cleanKey.Contains(" ["))
			{
				cleanKey = cleanKey.Substring(0, cleanKey.IndexOf(" ["));
			}

			return cleanKey;
		}

		/// <summary>
		/// Returns the group's fixed types, not the union of its handlers' types.
		/// </summary>
		public bool TryGetSupportedDataType(string fileTypeGroupKey, [NotNullWhen(true)] out IEnumerable<Type>? supportedDataTypes)
		{
			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			if (m_Register.TryGetValue(fileTypeGroupKey, out var group))
			{
				supportedDataTypes = group.SupportedDataTypes;
				return true;
			}

			supportedDataTypes = null;

			return false;
		}

		public bool TryGetFileTypeHandler(string fileTypeGroupKey, string? extension, [NotNullWhen(true)] out IFileTypeHandler? fileTypeHandler)
		{
			fileTypeHandler = null;

			fileTypeGroupKey = CleanKey(fileTypeGroupKey);
			// Lookups use the trimmed, lower-cased extension, the form Register stores handlers
			// under. A null extension throws.
			extension = extension.Trim().ToLower();

			return m_Register.TryGetValue(fileTypeGroupKey, out var group)
				&& group.TryGetValue(extension, out fileTypeHandler);
		}

		/// <summary>
		/// A known group with no matching handlers still returns true, with an empty array.
		/// </summary>
		public bool TryGetDialogExtensions(string fileTypeGroupKey, FileDialogType dialogType, [NotNullWhen(true)] out string[]? extensions)
		{
			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			if (m_Register.TryGetValue(fileTypeGroupKey, out var group))
			{
				extensions = group.GetDialogExtensions(dialogType).ToArray();
				return true;
			}

			extensions = null;

			return false;
		}

		/// <summary>
		/// True for any known group, even one with no matching handlers.
		/// </summary>
		public bool TryGetDialogFilter(string fileTypeGroupKey, FileDialogType dialogType, [NotNullWhen(true)] out string? dialogFilter)
		{
			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			if (m_Register.TryGetValue(fileTypeGroupKey, out var group))
			{
				dialogFilter = m_FileDialogFiltersMerger(group.GetDialogFilters(dialogType));
				return true;
			}

			dialogFilter = null;

			return false;
		}

		public bool TryGetDialogFilters(string fileTypeGroupKey, FileDialogType dialogType, [NotNullWhen(true)] out string? []? dialogFilters)
		{
			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			if (m_Register.TryGetValue(fileTypeGroupKey, out var group))
			{
				dialogFilters = group.GetDialogFilters(dialogType).ToArray();
				return true;
			}

			dialogFilters = null;

			return false;
		}

		/// <summary>
		/// Creates an empty group with the given types. With replaceIfPresent an existing group is
		/// swapped for a new empty one, so its handlers are dropped. Invalid types throw from the
		/// group constructor.
		/// </summary>
		public bool Register(string fileTypeGroupKey, bool replaceIfPresent = false, params Type[] supportedDataTypes)
		{
			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			// The unlocked check avoids the write lock when the key is already present; the check
			// is repeated under the lock because another thread may add the key in between.
			if (!m_Register.ContainsKey(fileTypeGroupKey) || replaceIfPresent)
			{
				using (var writeToken = m_Register.Lock.CreateWriteToken())
				{
					writeToken.Acquire();

					if(!m_Register.ContainsKey(fileTypeGroupKey) || replaceIfPresent)
					{
						m_Register[fileTypeGroupKey] = new FileTypeHandlerGroup(supportedDataTypes);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Removing a group also drops every handler in it.
		/// </summary>
		public bool Unregister(string fileTypeGroupKey)
		{
			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			return m_Register.Remove(fileTypeGroupKey);
		}

		/// <summary>
		/// A null handler gives false.
		/// </summary>
		public bool Register(string fileTypeGroupKey, IFileTypeHandler? fileTypeHandler, bool replaceIfPresent = false)
		{
			if (fileTypeHandler == null)
			{
				return false;
			}

			fileTypeGroupKey = CleanKey(fileTypeGroupKey);

			if (!m_Register.TryGetValue(fileTypeGroupKey, out var group))
			{
				using (var writeToken = m_Register.Lock.CreateWriteToken())
				{
					writeToken.Acquire();

					// A group created here takes the handler's own types, so that first handler
					// always passes the type check.
					if(!m_Register.TryGetValue(fileTypeGroupKey, out group))
					{
						group = m_Register[fileTypeGroupKey] = new FileTypeHandlerGroup(fileTypeHandler.SupportedDataTypes.AsArray());
					}
				}
			}

			// The handler is refused, with no exception, when it lacks one of the group's types or
			// when its extension is taken and replacement is not requested.
			// Stored under the trimmed lower-case extension, the form TryGetFileTypeHandler looks up.
			var extension = fileTypeHandler.Extension.Trim().ToLower();

			if (CheckGroupDataTypesAreSupported(group, fileTypeHandler) && (!group.ContainsKey(extension) || replaceIfPresent))
			{
				using (var writeToken = group.Lock.CreateWriteToken())
				{
					writeToken.Acquire();

					// Repeated under the group's lock, for the same reason as the group check
					// above.
					if(!group.ContainsKey(extension) || replaceIfPresent)
					{
						group[extension] = fileTypeHandler;
						return true;
					}
				}
			}

			return false;
		}

		public bool Unregister(string groupKey, string extension)
		{
			groupKey = CleanKey(groupKey);

			// Trimmed and lower-cased like the stored key.
			return m_Register.TryGetValue(groupKey, out var group)
				&& group.Remove(extension.Trim().ToLower());
		}

		/// <summary>
		/// Path.GetExtension keeps the leading dot, so "data.CSV" is looked up as ".csv" and finds
		/// only a handler whose Extension trims and lower-cases to that.
		/// </summary>
		public bool? TryImport<T>(string fileTypeGroupKey, string path, [NotNullWhen(true)] out T data)
		{
			return TryImport(fileTypeGroupKey, System.IO.Path.GetExtension(path), path, out data);
		}

		/// <summary>
		/// Null means no handler was found; otherwise the handler's own true or false is returned.
		/// </summary>
		public bool? TryImport<T>(string fileTypeGroupKey, string extension, string path, [NotNullWhen(true)] out T data)
		{
			if (TryGetFileTypeHandler(fileTypeGroupKey, extension, out var fileTypeHandler))
			{
				return fileTypeHandler.Import(path, out data);
			}

			data = default!;

			return default(bool?);
		}

		/// <summary>
		/// Same extension lookup as TryImport, with the same null result when no handler is found.
		/// </summary>
		public bool? TryExport<T>(string fileTypeGroupKey, string path, T data)
		{
			return TryExport(fileTypeGroupKey, System.IO.Path.GetExtension(path), path, data);
		}

		public bool? TryExport<T>(string fileTypeGroupKey, string extension, string path, T data)
		{
			if (TryGetFileTypeHandler(fileTypeGroupKey, extension, out var fileTypeHandler))
			{
				return fileTypeHandler.Export(path, data);
			}

			return default(bool?);
		}

		#endregion
	}
}
