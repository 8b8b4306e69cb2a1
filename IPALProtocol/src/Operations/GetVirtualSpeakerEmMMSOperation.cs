using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Reply wrapper for a virtual speaker EmMMS read; Value holds meaning only when Nack is false.
    /// </summary>
    public class GetVirtualSpeakerEmMMSOperation : Operation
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
        public GetVirtualSpeakerEmMMSOperation(float value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetVirtualSpeakerEmMMSOperation(byte[] bvalue, bool nack)
        {
            // The reply bytes are converted to float through CastTo, with the default 0 passed in.
            _value = 
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }
    }
}
