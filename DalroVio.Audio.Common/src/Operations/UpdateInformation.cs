/*
 * Operation that carries device identity strings: a unique id, a model id, a serial and a firmware
 * version string. Each is set once in the constructor and stored as given, with nulls kept. Three
 * of them use readonly backing fields and the firmware string uses a private-set auto property.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateInformation : Operation
    {
        private readonly Dictionary<string, string> m_FirmwareVersions;
        public string UniqueId { get { return m_UniqueId; } }
        public string ModelId { get { return m_ModelId; } }
        public string Serial { get { return m_Serial; } }
        public string FirmwareVersionString { get; private set; }

        private readonly string m_ModelId;
        private readonly string m_Serial;
        private readonly string m_UniqueId;


        /// <summary>
        /// The arguments come in the order uniqueId, modelId, serial, firmware. They are all
        /// strings, so a swapped order still compiles.
        /// </summary>
        public UpdateInformation(string uniqueId, string modelId, string serial, string firmwareVersionString)
        {
            m_UniqueId = uniqueId;
            m_ModelId = modelId;
            m_Serial = serial;

            FirmwareVersionString = firmwareVersionString;
        }
    }
}
