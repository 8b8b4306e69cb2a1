/*
 * View model for one signal processing line that reports its model's GlobalIndex as source data.
 * It reads and writes its parent group block's selected line as destination data. With no parent,
 * the destination reads as 0 and writes are ignored.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.MVVM;
using DalroVio.Windows.Data;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
	[Export]
    public class SignalProcessingLineViewModel<T> : GenericProcessingBlockViewModel<T>, ISignalProcessingLineViewModel, IProvideWindowsInteraction<int>
		where T : SignalProcessingLine
	{
        private ISignalProcessingLineGroupBlockViewModel m_parent;

        #region Public properties

        public virtual int SrcData
		{
            get { return Model.GlobalIndex; }
		}

		public int DstData
		{
			get 
			{
				return Parent != null ? Parent.SelectedLine : 0;
			}
			set
			{
				if (Parent == null)
					return;

				Parent.SelectedLine = value;
			}
		}

        /// <summary>
        /// False for models that implement IAudioPlayerProcessing.
        /// </summary>
        public bool CanShowDatil
        {
            get { return !(Model is IAudioPlayerProcessing); }
        }

        public ISignalProcessingLineGroupBlockViewModel Parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent == value)
                    return;

                ISignalProcessingLineGroupBlockViewModel oldParent = m_parent;

                m_parent = value;

                // Runs after m_parent is updated, so overrides already see the new group through
                // Parent.
                OnParentChanged(oldParent, value);
            }
        }

        protected virtual void OnParentChanged(ISignalProcessingLineGroupBlockViewModel oldParent, ISignalProcessingLineGroupBlockViewModel newParent)
        {
        }
		#endregion

        protected override void DisposeReferences()
        {
            // Clearing Parent here runs OnParentChanged with a null new parent before the base
            // cleanup.
            Parent = null;
            base.DisposeReferences();
        }
    }
}
