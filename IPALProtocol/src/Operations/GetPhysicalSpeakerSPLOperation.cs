using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Reply wrapper for a physical speaker SPL read; Value holds meaning only when Nack is false.
    /// </summary>
    public class GetPhysicalSpeakerSPLOperation : Operation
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
        public GetPhysicalSpeakerSPLOperation(float value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetPhysicalSpeakerSPLOperation(byte[] bvalue, bool nack)
        {
            // The raw reply bytes are converted to float by CastTo, with the field's initial 0
            // passed in.
            _value = 
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }

    }
}
