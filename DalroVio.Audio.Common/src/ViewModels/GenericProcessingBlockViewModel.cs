/*
 * Base view model for processing blocks that adds a read-write GlobalIndex passed straight through
 * to the block model.
 */
using System.ComponentModel.Composition;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Base class for audio processing blocks
    /// </summary>
    [Export]
    public class GenericProcessingBlockViewModel<T> : BaseBlockViewModel<T>, ISupportGlobalIndex where T : IBlock {
        public int GlobalIndex { 
            get {
                return this.Model.GlobalIndex;
            }
            // The write goes to the model itself, and no change notification is raised here.
            set {
                this.Model.GlobalIndex = value;
            }
        }
    }
}
