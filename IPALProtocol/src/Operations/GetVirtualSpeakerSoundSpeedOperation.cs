using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Reply wrapper for a virtual speaker sound speed read, holding a float or a NACK flag.
    /// </summary>
    public class GetVirtualSpeakerSoundSpeedOperation : Operation
    {
        private readonly float _value;

        /// <summary>
        /// The returned value.
        /// </summary>
        public float Value
        {
            get => _value;
        }

        /// <summary>
        /// Is NACK or Data?
        /// (If NACK is false this has value, otherwise no)
        /// </summary>
        public bool Nack { get; private set; }

        public GetVirtualSpeakerSoundSpeedOperation(float value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        public GetVirtualSpeakerSoundSpeedOperation(byte[] bvalue, bool nack)
        {
            // CastTo converts the raw reply bytes into the float value, with the default 0 passed
            // in.
            _value = 
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }

    }
}
