/*
 * Plain data holder for one license entry; the constructor starts every text as empty except
 * LicenseType, which starts as "Unknown".
 */
namespace Armonia.UI.ViewModels.Models
{
	public class LicenseDetails
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string LicenseLink { get; set; }
		public string OwnerLink { get; set; }
		public string SourceLink { get; set; }
		public string LicenseType { get; set; }

		public LicenseDetails()
		{
			Name = string.Empty;
			Description = string.Empty;
			LicenseLink = string.Empty;
			OwnerLink = string.Empty;
			SourceLink = string.Empty;
			LicenseType = "Unknown";
		}
	}
}
