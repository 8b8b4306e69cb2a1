using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.IO
{
	/// <summary>
	/// Register of file type handlers, grouped by a key (e.g. "Entity"), used to build file
	/// dialog filters and to import and export files by extension.
	/// </summary>
	public interface IFileTypeManager
	{
		IEnumerable<string> FileTypeGroupKeys { get; }

		bool CanImport<T>(string fileTypeGroupKey);
		bool CanImport(string fileTypeGroupKey, Type dataType);
		bool CanImport(string fileTypeGroupKey);
		bool CanExport<T>(string fileTypeGroupKey);
		bool CanExport(string fileTypeGroupKey, Type dataType);
		bool CanExport(string fileTypeGroupKey);
		string CleanKey(string dirtyKey);
		bool TryGetSupportedDataType(string fileTypeGroupKey, [NotNullWhen(true)] out IEnumerable<Type>? supportedDataTypes);
		bool TryGetFileTypeHandler(string fileTypeGroupKey, string? extension, [NotNullWhen(true)] out IFileTypeHandler? fileTypeHandler);
		bool TryGetDialogExtensions(string fileTypeGroupKey, FileDialogType dialogType, [NotNullWhen(true)] out string[]? extensions);
		bool TryGetDialogFilter(string fileTypeGroupKey, FileDialogType dialogType, [NotNullWhen(true)] out string? dialogFilter);
		bool TryGetDialogFilters(string fileTypeGroupKey, FileDialogType dialogType, [NotNullWhen(true)] out string?[]? dialogFilters);
		bool Register(string fileTypeGroupKey, bool replaceIfPresent = false, params Type[] supportedDataTypes);
		bool Unregister(string fileTypeGroupKey);
		bool Register(string fileTypeGroupKey, IFileTypeHandler? fileTypeHandler, bool replaceIfPresent = false);
		bool Unregister(string groupKey, string extension);
		bool? TryImport<T>(string fileTypeGroupKey, string path, [NotNullWhen(true)] out T data);
		bool? TryImport<T>(string fileTypeGroupKey, string extension, string path, [NotNullWhen(true)] out T data);
		bool? TryExport<T>(string fileTypeGroupKey, string path, T data);
		bool? TryExport<T>(string fileTypeGroupKey, string extension, string path, T data);
	}
}
