/*
 * Carries only a module's discovery string, unlike UpdateDiscoveryInfoOperation, which also keeps
 * the vendor string.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateDiscoveryString : BaseOperation
    {
        public string DiscoveryString { get; private set; }
        public UpdateDiscoveryString(uint moduleId, string discoveryString)
            : base(moduleId)
        {
            DiscoveryString = discoveryString;
        }
    }
}
