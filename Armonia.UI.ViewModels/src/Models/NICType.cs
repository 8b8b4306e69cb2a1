namespace Armonia.UI.ViewModels.Models
{
	/// <summary>
	/// NIC card type
	/// </summary>
	public enum NICType
	{
		/// <summary>
		/// Zero, so a default-initialised NICType reads as undefined.
		/// </summary>
		undefined = 0,
		UDP = 1,
		Serial = 2,
	}
}
