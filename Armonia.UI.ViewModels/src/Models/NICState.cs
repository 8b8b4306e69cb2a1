namespace Armonia.UI.ViewModels.Models
{
	/// <summary>
	/// NIC card status
	/// </summary>
	public enum NICState
	{
		/// <summary>
		/// Zero, so a default-initialised NICState reads as Undefined.
		/// </summary>
		Undefined = 0,

		Inactive = 1,

		Active = 2,
	}
}
