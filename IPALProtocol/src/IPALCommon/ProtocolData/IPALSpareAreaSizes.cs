/*
 * Maps each IPALParameters.SpareArea member to a length, built once by the static constructor.
 * GetSize returns that length, or 0 for a value with no entry, such as a SpareArea cast from an
 * unlisted number like 5.
 */
using System.Collections.Generic;

namespace IPALCommon.ProtocolData
{
    public static class IPALSpareAreaSizes
    {
        private static readonly Dictionary<IPALParameters.SpareArea, short> m_sizesDictionary;

        static IPALSpareAreaSizes()
        {
            m_sizesDictionary = new Dictionary<IPALParameters.SpareArea, short>
            {
                { IPALParameters.SpareArea.SpareAreaValidation, 10 },
                { IPALParameters.SpareArea.AmplifierName, 80 },
                { IPALParameters.SpareArea.LockingPassword, 40 },
                { IPALParameters.SpareArea.CurrentPresetName, 80 },
                { IPALParameters.SpareArea.PresetModified, 1 },
                { IPALParameters.SpareArea.DisableDpcWarinings, 1 }
            };
        }

        public static short GetSize(IPALParameters.SpareArea parameter)
        {
            if (!m_sizesDictionary.TryGetValue(parameter, out var size))
                return 0;

            return size;
        }
    }
}
