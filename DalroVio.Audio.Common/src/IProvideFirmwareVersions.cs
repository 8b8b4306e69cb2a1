/*
 * Supplies firmware version strings; a block is available only if every value meets its minimum.
 */
using DalroVio.Collections.ObjectModel;
namespace DalroVio.Audio.Common
{
    public interface IProvideFirmwareVersions
    {
        /// <summary>
        /// A value that fails to parse counts as meeting any restriction.
        /// </summary>
        ReadOnlyDictionary<string, string> FirmwareVersions { get; }
    }
}
