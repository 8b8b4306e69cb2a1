/*
 * Asks for a CRC over one preset's area. Preset numbers 0 to 3 map to 4096, 16384, 28672 and
 * 40960, each 12288 apart. Any other number maps to 53248.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class CRCPresetRequest : BaseOutgoingMessage
    {
        private int m_presetNo;
        private bool m_fullPreset;

        public int presetNo
        {
            get { return m_presetNo; }
            set { m_presetNo = value; }
        }

        public bool fullPreset
        {
            get { return m_fullPreset; }
            set { m_fullPreset = value; }
        }

        public CRCPresetRequest(string destinationID, int tag32, uint moduleAddress, int presetNo, bool fullPreset)
            : base(destinationID, tag32, moduleAddress, 6)
        {
            m_presetNo = presetNo;
            m_fullPreset = fullPreset;
        }

        public override TimeSpan Timeout => TimeSpan.FromSeconds(5.0);

        /// <summary>
        /// Runs only when the collections are enumerated, so changing `presetNo` or `fullPreset`
        /// after construction changes what gets encoded.
        /// </summary>
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            uint address = 53248u;
            switch (m_presetNo)
            {
                case 0:
                    address = 4096u;
                    break;
                case 1:
                    address = 16384u;
                    break;
                case 2:
                    address = 28672u;
                    break;
                case 3:
                    address = 40960u;
                    break;
                default:
                    address = 53248u;
                    break;
            }

            // A full preset covers 11872 bytes, two more than the 11870 read otherwise.
            ushort size = (ushort)((!m_fullPreset) ? 11870 : 11872);
            yield return new RCPReadCRCParametersCollection(Address.Compute(ModuleId, address), size);
        }
    }
}
