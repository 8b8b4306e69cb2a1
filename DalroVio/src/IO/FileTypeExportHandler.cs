namespace DalroVio.IO
{
	/// <summary>
	/// Writes <paramref name="data" /> to the file at <paramref name="path" />.
	/// </summary>
	public delegate bool FileTypeExportHandler(string path, object data);
}
