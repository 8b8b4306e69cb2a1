using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Actuall implemenatation for "Get Resistance" operation.
    /// </summary>
    public class GetVirtualSpeakerReOperation : Operation
    {
        /// <summary>
        /// Decoded virtual speaker resistance; keeps the default 0 whenever the reply was a NACK.
        /// </summary>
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

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetVirtualSpeakerReOperation(float value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetVirtualSpeakerReOperation(byte[] bvalue, bool nack)
        {
            // CastTo is given the still-zero field and the reply bytes, and its float result
            // becomes the stored value.
            _value =
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }

    }
}
