using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Actual implementation for the Operation in response of "Get PresetModified" 
    /// </summary>
    public class GetPresetModifiedOperation : GetSpareAreaBooleanOperation
    {
        /// <summary>
        /// The value is decoded as a boolean from the spare area, with any nonzero first byte
        /// meaning true.
        /// </summary>
        public GetPresetModifiedOperation() : base()
        {
        }
    }
}
