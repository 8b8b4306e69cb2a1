using DalroVio.Entities;

namespace Armonia.Common.Models.Localization
{
	/// <summary>
	/// Static helper class to handle the localization of entities.
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// Gets a string indicating the name of the table used to store the localization of an entity.
		/// </summary>
		public static string ExtractTableName(IEntityModel model)
		{
			// Uses the runtime type, so a derived model gets its own table name, e.g. a model of
			// type Amplifier maps to "Amplifier_LocalizationTable".
			return model.GetType().Name + "_LocalizationTable";
		}
	}
}
