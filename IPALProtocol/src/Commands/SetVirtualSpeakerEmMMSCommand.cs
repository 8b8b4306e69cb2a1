using IPALCommon.ProtocolData;
using System;
using System.Text;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Virtual speaker model EmMMS parameter, sent as a float.
    /// </summary>
    public class SetVirtualSpeakerEmMMSCommand : SetDSPParamsVirtualSpeakerCommand
    {
        private readonly float m_Value;

        public float Value => m_Value;

        public SetVirtualSpeakerEmMMSCommand(float setvalue) : base(IPALParameters.VirtualSpeaker.EmMMS)
        {
            this.m_Value = setvalue;
        }

        public override byte[] GetByteValue()
        {
            // Float encoding.
            return DataToByteArrayMap.Convert(this.m_Value);
        }
    }
}
