using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.IO
{
	/// <summary>
	/// Imports and exports one file extension for a set of data types.
	/// </summary>
	public interface IFileTypeHandler
	{
		bool CanExport { get; }
		bool CanImport { get; }
		string Extension { get; }
		string Name { get; }
		IEnumerable<Type> SupportedDataTypes { get; }

		bool Export<T>(string path, T data);
		string GetDialogFilter(FileDialogType dialogType);
		bool Import<T>(string path, [MaybeNullWhen(false)] out T? data);
	}
}
