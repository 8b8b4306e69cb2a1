namespace DalroVio.Audio.Common.ViewModels
{
    using System.ComponentModel.Composition;
    using DalroVio.Entities;

    /// <summary>
    /// The generic processing block view model.
    /// </summary>
    [Export]
    public class GenericProcessingBlockViewModel : BaseBlockViewModel, ISupportGlobalIndex
    {
        #region Instance Allocators

        /// <summary>
        /// Gets or sets the global index.
        /// </summary>
        public int GlobalIndex
        {
            // Reads and writes through to the model, which must implement ISupportGlobalIndex, and
            // nothing is cached here.
            get { return ((ISupportGlobalIndex)Model).GlobalIndex; }
            set { ((ISupportGlobalIndex)Model).GlobalIndex = value; }
        }

        #endregion
    }
}
