/*
 * Block view model that tracks which line of the block is selected, declaring both line-group and
 * global index support.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    /// <summary>
    /// ProcessingBlockWithLinesViewModel base class.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Export]
    public class GenericProcessingBlockWithLinesViewModel<T> : BaseBlockViewModel<T>, ISignalProcessingLineGroupBlockViewModel, ISupportGlobalIndex
        where T : IBlock
    {
        #region Members

        private int m_selectedLine;

        #endregion //Members

        #region Properties

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes; the value is not checked
        /// against the block's line count.
        /// </summary>
        public int SelectedLine
        {
            get => m_selectedLine;
            set
            {
                if (m_selectedLine == value)
                {
                    return;
                }
                m_selectedLine = value;
                OnPropertyChanged("SelectedLine");
            }
        }

        #endregion //Properties

        #region Constructor

        public GenericProcessingBlockWithLinesViewModel()
        {
            // Zero equals the field's default, so this assignment raises no notification.
            SelectedLine = 0;
        }

        #endregion //Constructor
    }
}
