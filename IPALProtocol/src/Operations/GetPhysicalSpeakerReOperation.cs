using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Actuall implemenatation for "Get Resistance" operation.
    /// </summary>
    public class GetPhysicalSpeakerReOperation : Operation
    {
        /// <summary>
        /// Holds the decoded resistance; stays 0 when the reply was a NACK and no data was decoded.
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
        public GetPhysicalSpeakerReOperation(float value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetPhysicalSpeakerReOperation(byte[] bvalue, bool nack)
        {
            // CastTo receives the current field value, which is still 0 here, together with the
            // raw reply bytes; the conversion result becomes the stored value.
            _value = 
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }

    }
}
