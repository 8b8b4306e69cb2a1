namespace DalroVio.IO
{
	/// <summary>
	/// The kind of file dialog a filter is built for.
	/// </summary>
	public enum FileDialogType
	{
		Import,
		Export,

		// Names another version gives to the same dialogs (open a file to import, save a file to export)
		Open = Import,
		Save = Export,
	}
}
