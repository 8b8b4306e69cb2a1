namespace DalroVio.Security
{
	/// <summary>
	/// Access levels passed, cast to int, to <see cref="AccessManager.Check"/>; the same values as
	/// <see cref="AccessManager.AccessRightsEnum"/>, which the access-control data stores.
	/// </summary>
	public enum AccessModes
	{
		/// <summary>
		/// No access rights requested.
		/// </summary>
		None = AccessManager.AccessRightsEnum.None,

		/// <summary>
		/// Read access level.
		/// </summary>
		Read = AccessManager.AccessRightsEnum.Read,

		/// <summary>
		/// Write access level.
		/// </summary>
		Write = AccessManager.AccessRightsEnum.Write
	}
}
