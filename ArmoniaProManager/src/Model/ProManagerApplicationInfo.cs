using DalroVio.Utilities;
using DalroVio.Versioning;

namespace ArmoniaProManager.Model
{
    /// <summary>
    /// Describes the running Pro Manager (names, version, folders) from its entry assembly.
    /// The build type is the one the host sets on the <see cref="VersionHandler"/>.
    /// </summary>
    public sealed class ProManagerApplicationInfo : BaseApplicationInfo
    {
        public ProManagerApplicationInfo()
            : base("ArmoniaProManager")
        {
        }

        protected override VersionType GetVersionType()
        {
            return VersionHandler.Type;
        }
    }
}
