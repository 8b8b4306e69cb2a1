namespace Armonia.Common.Models.Localization
{
	/// <summary>
	/// Class is needed to avoid having hard-coded TextKeys.
	/// </summary>
	public static class TextKeys
	{
		#region Entity BaseType properties

		/// <summary>
		/// Gets the text key used for the Name.
		/// </summary>
		public static string Name { get { return "Name"; } }

		/// <summary>
		/// Gets the text key used for the Description.
		/// </summary>
		public static string Description { get { return "Description"; } }

		/// <summary>
		/// Gets the text key used for the Category.
		/// </summary>
		public static string Category { get => "Category"; }

		#endregion

		#region Entity OwnerType properties

		/// <summary>
		/// Gets the text key used for the Manufacturer.
		/// </summary>
		public static string Manufacturer { get => "Manufacturer"; }

		#endregion
	}
}
