using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa.Blocks.Zones
{
    /// <summary>
    /// This partially implements details of the sub zone node
    /// </summary>
    public class SubZoneDetails : BlockBase, ISkipOnImportPam
    {
        #region Properties

        /// <summary>
        /// Gets the gain processing block
        /// </summary>
        public GainProcessingBlock Gain { get; }

        /// <summary>
        /// Gets the sub zone unique identifier
        /// </summary>
        public EditableComponent<uint> SubZoneId { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SubZoneDetails" /> class
        /// </summary>
        /// <param name="blockId">the block unique identifier</param>
        /// <param name="parent">the parent of the component container</param>
        public SubZoneDetails(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            // The gain block is registered before SubZoneId is created. SubZoneId is not added
            // through AddComponent here.
            Gain = new GainProcessingBlock("Gain",this);
            AddBlock(Gain);
            SubZoneId = new EditableComponent<uint>(this, new StateDetails<uint>(0)) { Name = "SubZoneId" };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reset the state details this block to their filterDefaultValue
        /// </summary>
        /// <remarks>This method shall be asynchronous in the future</remarks>
        public void Reset()
        {
            // Both values go back to zero, the same value SubZoneId is built with.
            SubZoneId.EditableState = 0;
            Gain.Gain.EditableState = 0;
        }
        #endregion
    }
}
