using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Reply wrapper for a physical speaker RoMedium read, carrying either a float value or a NACK
    /// flag.
    /// </summary>
    public class GetPhysicalSpeakerRoMediumOperation : Operation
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

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetPhysicalSpeakerRoMediumOperation(float value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetPhysicalSpeakerRoMediumOperation(byte[] bvalue, bool nack)
        {
            // CastTo receives the field's default 0 and the reply bytes, and its result is stored
            // as the float value.
            _value = 
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }

    }
}
