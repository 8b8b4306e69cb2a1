using IPALCommon.ProtocolData;
using System;
using System.Text;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Virtual speaker model RoMedium parameter, sent as a float.
    /// </summary>
    public class SetVirtualSpeakerRoMediumCommand : SetDSPParamsVirtualSpeakerCommand
    {
        private readonly float m_Value;

        public float Value => m_Value;

        public SetVirtualSpeakerRoMediumCommand(float setvalue) : base(IPALParameters.VirtualSpeaker.RoMedium)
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
