using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Collections.ObjectModel;
namespace DalroVio.Audio.Common
{
    /// <summary>
    /// A block is available only when every installed firmware meets the model's minimum for it. A
    /// block with no requirement, or an unreadable version, counts as available.
    /// </summary>
    public class BlockFirmwareAvailability
    {
        /// <summary>
        /// Checks if the rootEntity current firmwareVersion and model for the specified blockId
        /// </summary>
        /// <param name="blockId">The id of the block to be checked</param>
        /// <param name="rootEntity">The root entity</param>
        /// <returns>true if the firmware on the root entity is greater than or equal to the minimum required firmware version specified in the model</returns>
        public static bool CheckBlockAvailability(string blockId, IComponentContainer rootEntity)
        {
            // A null rootEntity fails both casts, so it also ends in the exception below.
            var fwVersionProvider = rootEntity as IProvideFirmwareVersions;
            var entityContainer = rootEntity as IEntity;
            if (fwVersionProvider == null || entityContainer == null)
                throw new System.NullReferenceException("The rootEntity must implement IEntity and IProvideFirmwareVersions");
            
            var fwRestrictionsProvider = entityContainer.Model as IProvideFwRestrictions;
            if (fwRestrictionsProvider == null)
                throw new System.NullReferenceException("rootEntity.Model must implement IProvideFwRestrictions");

            return CheckBlockAvailability(blockId, fwVersionProvider, fwRestrictionsProvider);
        }

        /// <summary>
        /// Checks if the rootEntity current firmwareVersion and model for the specified blockId
        /// </summary>
        /// <param name="blockId">the id of the block id</param>
        /// <param name="fwVersionProvider">specifies all firmware version</param>
        /// <param name="fwRestrictionsProvider">specify which block is unavailable with certain firmware version</param>
        /// <returns>true if the firmware on the root entity is greater than or equal to the minimum required firmware version specified in the model</returns>
        public static bool CheckBlockAvailability(string blockId, IProvideFirmwareVersions fwVersionProvider, IProvideFwRestrictions fwRestrictionsProvider)
        {
            // Every firmware entry must pass, so one outdated entry makes the block unavailable.
            // An empty version set yields true.
            return fwVersionProvider.FirmwareVersions.All(x => CheckBlockAvailability(blockId, x.Value, fwRestrictionsProvider));
        }

        /// <summary>
        /// Checks if the rootEntity current firmwareVersion and model for the specified blockId
        /// </summary>
        /// <param name="blockId">the id of block to be checked</param>
        /// <param name="currentFirmware">The current version of firmware</param>
        /// <param name="fwRestrictionsProvider">The firmware restriction provider</param>
        /// <returns>true if the firmware on the root entity is greater than or equal to the minimum required firmware version specified in the model</returns>
        public static bool CheckBlockAvailability(string blockId, string currentFirmware, IProvideFwRestrictions fwRestrictionsProvider)
        {
            return CheckBlockAvailability(blockId, currentFirmware, fwRestrictionsProvider.BlockFirmwareRestriction);
        }

        /// <summary>
        /// Checks if the rootEntity current firmwareVersion and model for the specified blockId
        /// </summary>
        /// <param name="blockId">the blockId to be checked for controller compatibility</param>
        /// <param name="currentFirmware"> The firmware version</param>
        /// <param name="fwRestrictionsDictionary"> The firmware restriction dictionary</param>
        /// <returns>true if the firmware on the root entity is greater than or equal to the minimum required firmware version specified in the model</returns>
        public static bool CheckBlockAvailability(string blockId, string currentFirmware, Dictionary<string, System.Version> fwRestrictionsDictionary)
        {
            var rootEntityVersion = Utilities.ParseVersionNumber(currentFirmware);

            // The lookup uses the lower-cased id, so restriction keys must be stored in lower case
            // unless the dictionary ignores case. A null blockId throws here.
            if (!fwRestrictionsDictionary.ContainsKey(blockId.ToLower()) || rootEntityVersion == null)
                return true;

            // For example, an installed 2.1 against a minimum of 2.0.5 passes, because the minor
            // part 1 beats 0 before the build part is compared.
            return rootEntityVersion >= fwRestrictionsDictionary[blockId.ToLower()];
        }
    }
}
