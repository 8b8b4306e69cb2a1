namespace DalroVio.IO
{
	/// <summary>
	/// Builds the file dialog filter ("label|pattern") of a handler for the given dialog type.
	/// </summary>
	public delegate string FilterDialogExtractor(FileDialogType dialogType);
}
