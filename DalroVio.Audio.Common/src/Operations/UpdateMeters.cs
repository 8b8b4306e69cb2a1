/*
 * Operation that carries raw voltage meter bytes and other meter bytes, held as lists of byte
 * arrays. One constructor takes a single array for each kind. The other takes one array per module
 * for each kind. Every array is cloned on the way in, so the caller can reuse its buffers. The
 * lists are exposed as read-only collections, but the arrays inside them can still be written.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateMeters: Operation
    {
        private readonly List<byte[]> m_OtherMeters;
        private readonly List<byte[]> m_VoltageMeters;

        public ReadOnlyCollection<byte[]> VoltageMeters { get { return m_VoltageMeters.AsReadOnly(); } }
        public ReadOnlyCollection<byte[]> OtherMeters { get { return m_OtherMeters.AsReadOnly(); } }

        /// <summary>
        /// Single-module form: each list ends up holding exactly one cloned array.
        /// </summary>
        public UpdateMeters(byte[] voltageMeters, byte[] otherMeters)
        {
            // Null arrays are rejected up front, before either list is created.
            if (voltageMeters == null)
                throw new ArgumentNullException(nameof(voltageMeters));
            if (otherMeters == null)
                throw new ArgumentNullException(nameof(otherMeters));

            m_VoltageMeters = new List<byte[]>();
            m_OtherMeters = new List<byte[]>();

            // Clone copies the byte contents, so later writes to the caller's buffer do not change
            // the stored meters.
            m_VoltageMeters.Add((byte [])voltageMeters.Clone());
            m_OtherMeters.Add((byte[]) otherMeters.Clone());
        }

        /// <summary>
        /// Per-module form: for example, two voltage arrays and three other arrays give lists of
        /// length 2 and 3. The two counts are not checked against each other.
        /// </summary>
        public UpdateMeters(IEnumerable<byte[]> voltageMetersByModule, IEnumerable<byte[]> otherMetersByModule)
        {
            if (voltageMetersByModule == null)
                throw new ArgumentNullException(nameof(voltageMetersByModule));
            if (otherMetersByModule == null)
                throw new ArgumentNullException(nameof(otherMetersByModule));

            m_VoltageMeters = new List<byte[]>();
            m_OtherMeters = new List<byte[]>();

            // Each element is cloned in the order enumerated. A null element throws
            // NullReferenceException at vm.Clone().
            foreach (var vm in voltageMetersByModule)
            {
                m_VoltageMeters.Add((byte[]) vm.Clone());
            }

            foreach (var om in otherMetersByModule)
            {
                m_OtherMeters.Add((byte[]) om.Clone());
            }
        }
    }
}
