using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    /// <summary>
    /// Bridging of the ways of a Flexa: two adjacent ways, the first on an even channel, become one
    /// bridged output (the first is the master, the second its slave); the speakers of grouped
    /// lines keep their configuration.
    /// </summary>
    public static partial class SpeakersConfigurationHelper
    {
        /// <summary>
        /// Raised when a bridge or unbridge was refused because a speaker line of the range is grouped.
        /// </summary>
        public static event EventHandler TriedToChangeConfigWhileGrouped;

        public static void RiseTriedToChangeConfigWhileGrouped(object sender, EventArgs e)
        {
            TriedToChangeConfigWhileGrouped?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised when a speaker preset was refused because it names another manufacturer.
        /// </summary>
        public static event EventHandler TriedToLoadAnInvalidManufacturer;

        public static void RiseTriedToLoadAnInvalidManufacturer(object sender, EventArgs e)
        {
            TriedToLoadAnInvalidManufacturer?.Invoke(sender, e);
        }

        /// <summary>
        /// True when a speaker that a way of the range plays belongs to a group.
        /// </summary>
        public static bool CheckSpeakerGroups(Flexa flexa, int firstIndex, int lastIndex)
        {
            return getWays(flexa, firstIndex, lastIndex)
                .Select(x => x.Speaker?.InputProcessingLine)
                .Any(x => x != null && x.GroupsActive);
        }

        /// <summary>
        /// Two adjacent ways, the first on an even channel, neither bridged yet.
        /// </summary>
        public static bool CanBridge(Flexa flexa, int firstIndex, int lastIndex)
        {
            if (!tryGetPair(flexa, firstIndex, lastIndex, out var master, out var slave))
                return false;

            return !master.IsBridgeEnabled.EditableState && master.BridgedWay == null && slave.BridgedWay == null;
        }

        /// <summary>
        /// The two ways form a bridged pair.
        /// </summary>
        public static bool CanUnbridge(Flexa flexa, int firstIndex, int lastIndex)
        {
            if (!tryGetPair(flexa, firstIndex, lastIndex, out var master, out var slave))
                return false;

            return master.IsBridgeEnabled.EditableState || ReferenceEquals(master.BridgedWay, slave);
        }

        /// <summary>
        /// Bridges the pair: the master takes the bridge on the device and the slave stands behind it.
        /// </summary>
        public static bool Bridge(Flexa flexa, int firstIndex, int lastIndex)
        {
            if (!CanBridge(flexa, firstIndex, lastIndex))
                return false;

            tryGetPair(flexa, firstIndex, lastIndex, out var master, out var slave);
            master.BridgedWay = slave;
            slave.BridgedWay = master;
            slave.IsBridgeSlave = true;
            master.IsBridgeEnabled.EditableState = true;
            return true;
        }

        /// <summary>
        /// Splits the pair back into two ways.
        /// </summary>
        public static bool Unbridge(Flexa flexa, int firstIndex, int lastIndex)
        {
            if (!CanUnbridge(flexa, firstIndex, lastIndex))
                return false;

            tryGetPair(flexa, firstIndex, lastIndex, out var master, out var slave);
            master.IsBridgeEnabled.EditableState = false;
            slave.IsBridgeSlave = false;
            slave.BridgedWay = null;
            master.BridgedWay = null;
            return true;
        }

        private static IEnumerable<Way> getWays(Flexa flexa, int firstIndex, int lastIndex)
        {
            var ways = flexa?.Ways;
            if (ways == null)
                return Enumerable.Empty<Way>();

            return ways.ToList().Where(x => x.GlobalIndex >= firstIndex && x.GlobalIndex <= lastIndex);
        }

        private static bool tryGetPair(Flexa flexa, int firstIndex, int lastIndex, out Way master, out Way slave)
        {
            master = null;
            slave = null;
            if (lastIndex != firstIndex + 1 || firstIndex % 2 != 0)
                return false;

            var ways = getWays(flexa, firstIndex, lastIndex).ToList();
            master = ways.FirstOrDefault(x => x.GlobalIndex == firstIndex);
            slave = ways.FirstOrDefault(x => x.GlobalIndex == lastIndex);
            return master != null && slave != null;
        }
    }
}
