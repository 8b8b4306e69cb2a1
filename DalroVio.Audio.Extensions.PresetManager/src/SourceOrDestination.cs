/*
 * Wraps a memory slot as a choice for copy sources and destinations, with a description and an
 * offset. Each instance takes a unique id from a static counter under a lock, and equality
 * compares these ids. Destination and source lists are lazy filters over allAvailableSlots by the
 * slot's access mode, always leaving out the instance itself.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Extensions.PresetManager
{
    public class SourceOrDestination
    {
        /// <summary>
        /// Lock that guards the increment and read of InstanceCounter across threads.
        /// </summary>
        private static readonly object m_O = new object();

        public static long InstanceCounter
        {
            get;
            set;
        }
        public long InstanceId
        {
            get;
            set;
        }
        /// <summary>
        /// Two wrappers are equal only if they share an InstanceId. Any other object falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SourceOrDestination)
                return ((SourceOrDestination)obj).InstanceId == InstanceId;
            else
                return base.Equals(obj);
        }


        public IMemorySlot MemorySlot
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public int Offset
        {
            get;
            set;
        }

        public IEnumerable<SourceOrDestination> allAvailableSlots
        {
            get;
            set;
        }
        public SourceOrDestination()
        {
            lock (m_O)
            {
                InstanceCounter++;
                InstanceId = InstanceCounter;
            }
        }
        /// <summary>
        /// Throws if ms is null. Description is copied once, so later changes to the slot's
        /// description are not reflected.
        /// </summary>
        public SourceOrDestination(IMemorySlot ms)
            : this()
        {
            MemorySlot = ms;
            Description = ms.Description;
        }


        /// <summary>
        /// Keeps slots with Write or ReadWrite access. The filter is deferred, so it reads
        /// allAvailableSlots when enumerated and throws if that is null.
        /// </summary>
        public IEnumerable<SourceOrDestination> getAvailableDestinations()
        {
            return allAvailableSlots
                .Where(s => (s.MemorySlot.MemoryAccess == MemoryAccessEnum.Write 
                              || s.MemorySlot.MemoryAccess == MemoryAccessEnum.ReadWrite)
                              && !ReferenceEquals(s, this));

        }

        /// <summary>
        /// Same as the destination filter, but keeps Read or ReadWrite slots.
        /// </summary>
        public IEnumerable<SourceOrDestination> getAvailableSources()
        {
            return allAvailableSlots
                .Where(s => (s.MemorySlot.MemoryAccess == MemoryAccessEnum.Read
                              || s.MemorySlot.MemoryAccess == MemoryAccessEnum.ReadWrite)
                              && !ReferenceEquals(s, this));
        }
    }
}
