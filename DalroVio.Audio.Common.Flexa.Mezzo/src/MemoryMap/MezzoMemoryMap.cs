using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    /// <summary>
    /// The one Mezzo register map shared by the protocol and the models.
    /// </summary>
    public static class MezzoMemoryMap
    {
        private static readonly Dictionary<string, MainBaseArea> m_flexaToArea = new Dictionary<string, MainBaseArea>();
        private static readonly object m_lock = new object();

        public static MezzoArea Map { get; } = new MezzoArea();

        /// <summary>
        /// Every locking record of the client spare area, in address order.
        /// </summary>
        public static IEnumerable<MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> GetLockingAreas()
        {
            return Map.Info.ReadWriteClientArea.ClientSpare.Locking.GetFields().OfType<MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea>();
        }

        /// <summary>
        /// The locking records whose LockingId is the device key.
        /// </summary>
        public static IEnumerable<MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> FindLockingAreas(string deviceKey)
        {
            return GetLockingAreas().Where(x => x.LockingId == deviceKey);
        }

        /// <summary>
        /// Registers a keyed MainBaseArea field. Keys are stored lower-cased; a key already
        /// registered throws.
        /// </summary>
        public static void Insert(string flexaKey, MainBaseArea area)
        {
            lock (m_lock)
                m_flexaToArea.Add(flexaKey.ToLowerInvariant(), area);
        }
    }
}
