
namespace DalroVio.Audio.Common.Adau.Operations
{
    /// <summary> The update current preset availability table operation. </summary>
    public class UpdateCurrentPresetAvailabilityTableOperation : BaseOperation
    {
        /// <summary>
        /// This is a public mutable field, so any holder can replace the array.
        /// </summary>
        public byte[] RawDefinitionTableData;

        /// <summary> Initializes a new instance of the <see cref="UpdateCurrentPresetAvailabilityTableOperation"/> class.</summary>
        /// <param name="moduleId"> The module id. </param>
        /// <param name="rawDefinitionTableData"> The raw definition table data. </param>
        public UpdateCurrentPresetAvailabilityTableOperation(uint moduleId, byte[] rawDefinitionTableData)
            : base(moduleId)
        {
            RawDefinitionTableData = rawDefinitionTableData;
        }
    }
}
