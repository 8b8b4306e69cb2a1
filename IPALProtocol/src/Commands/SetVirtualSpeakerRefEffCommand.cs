using IPALCommon.ProtocolData;
using System;
using System.Text;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Virtual speaker model RefEff parameter, sent as a float.
    /// </summary>
    public class SetVirtualSpeakerRefEffCommand : SetDSPParamsVirtualSpeakerCommand
    {
        private readonly float m_Value;

        public float Value => m_Value;

        public SetVirtualSpeakerRefEffCommand(float setvalue) : base(IPALParameters.VirtualSpeaker.RefEff)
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
