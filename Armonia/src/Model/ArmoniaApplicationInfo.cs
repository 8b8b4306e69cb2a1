using DalroVio.Utilities;
using DalroVio.Versioning;

namespace Armonia.Model
{
	/// <summary>
	/// Describes the running Armonia application (names, version, folders) from its entry assembly.
	/// The build type is the one already set on the <see cref="VersionHandler"/>.
	/// </summary>
	public sealed class ArmoniaApplicationInfo : BaseApplicationInfo
	{
		public ArmoniaApplicationInfo()
			: base("Armonia")
		{
		}

		protected override VersionType GetVersionType()
		{
			return VersionHandler.Type;
		}
	}
}
