/*
 * Concrete, exportable block view model that adds nothing to BaseBlockViewModel except declaring
 * ISupportGlobalIndex, for blocks with no extra settings to expose.
 */
using System.ComponentModel.Composition;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    /// <summary>
    /// ProcessingBlockViewModel base class.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Export]
    public class GenericProcessingBlockViewModel<T> : BaseBlockViewModel<T>, ISupportGlobalIndex where T : IBlock
    {
        #region Constructor

        public GenericProcessingBlockViewModel()
        {
        }

        #endregion //Constructor
    }
}
