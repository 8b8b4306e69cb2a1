/*
 * Adds a wrapper to IFileTypeManager that returns a group's merged dialog filter.
 */
namespace DalroVio.IO
{
	public static class FileTypeManagerExtensions
	{
		/// <summary>
		/// Returns an empty string instead of false when the group is unknown.
		/// </summary>
		public static string GetDialogFilter(this IFileTypeManager manager, string fileTypeGroupKey, FileDialogType dialogType)
		{
			if(!manager.TryGetDialogFilter(manager.CleanKey(fileTypeGroupKey), dialogType, out var dialogFilter))
			{
				return string.Empty;
			}

			return dialogFilter;
		}
	}
}
