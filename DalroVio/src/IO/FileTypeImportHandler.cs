using System;

namespace DalroVio.IO
{
	/// <summary>
	/// Reads the file at <paramref name="path" /> into an object of <paramref name="dataType" />.
	/// </summary>
	public delegate bool FileTypeImportHandler(string path, Type dataType, out object data);
}
