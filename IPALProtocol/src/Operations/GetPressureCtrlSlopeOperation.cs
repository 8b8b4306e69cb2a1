using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Actuall implemenatation for "Get Slope" operation.
    /// </summary>
    public class GetPressureCtrlSlopeOperation : Operation
    {
        /// <summary>
        /// Slope is the only value here typed as ushort rather than float, so the reply bytes are
        /// decoded with the ushort type.
        /// </summary>
        private readonly ushort _value;

        /// <summary>
        /// The returned value.
        /// </summary>
        public ushort Value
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
        public GetPressureCtrlSlopeOperation(ushort value, bool nack)
        {
            _value = value;
            Nack = nack;
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public GetPressureCtrlSlopeOperation(byte[] bvalue, bool nack)
        {
            // The ushort overload of CastTo, picked by _value, decides how many bytes it reads and how
            // it interprets them, so it must match the device's reply format.
            _value = 
                IPALCommon.ProtocolData.ByteArrayToDataMap.CastTo
                    (_value, bvalue);

            Nack = nack;
        }

    }
}
