using IPALCommon.ProtocolData;
using System;
using System.Text;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Virtual speaker model SPL parameter, sent as a float.
    /// </summary>
    public class SetVirtualSpeakerSPLCommand : SetDSPParamsVirtualSpeakerCommand
    {
        private readonly float m_Value;

        public float Value => m_Value;

        public SetVirtualSpeakerSPLCommand(float setvalue) : base(IPALParameters.VirtualSpeaker.SPL)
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
