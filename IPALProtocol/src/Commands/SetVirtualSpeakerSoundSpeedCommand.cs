using IPALCommon.ProtocolData;
using System;
using System.Text;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Virtual speaker model SoundSpeed parameter, sent as a float.
    /// </summary>
    public class SetVirtualSpeakerSoundSpeedCommand : SetDSPParamsVirtualSpeakerCommand
    {
        private readonly float m_Value;

        public float Value => m_Value;

        public SetVirtualSpeakerSoundSpeedCommand(float setvalue) : base(IPALParameters.VirtualSpeaker.SoundSpeed)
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
