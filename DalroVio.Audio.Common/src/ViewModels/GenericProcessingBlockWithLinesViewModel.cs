/*
 * Block view model that remembers which of its lines is selected and passes GlobalIndex straight
 * through to its model. Line view models read and write that selection through it.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.MVVM;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class GenericProcessingBlockWithLinesViewModel<T>
        : BaseBlockViewModel<T>, ISignalProcessingLineGroupBlockViewModel, ISupportGlobalIndex
        where T : IBlock
    {
		private int m_selectedLine;

        public int SelectedLine
		{
			get { return m_selectedLine; }
			set
			{
				if (m_selectedLine == value)
					return;

				m_selectedLine = value;

				OnPropertyChanged("SelectedLine");
			}
		}

        public int GlobalIndex
        {
            get { return Model.GlobalIndex; }
            set
            {
                // C# rejects assigning through a property's result when T may be a value type,
                // hence the local copy.
                T model = Model;
                model.GlobalIndex = value;
            }
        }

		#region Ctor

		public GenericProcessingBlockWithLinesViewModel()
		{
			// Initialize the selected line to 0
			SelectedLine = 0;
		}

		#endregion
    }
}
