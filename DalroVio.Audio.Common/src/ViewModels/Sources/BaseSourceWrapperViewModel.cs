/*
 * Base view model for a source wrapper that also keeps the SourceBlock it belongs to, plus a
 * selection flag that only subclasses can change.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.BaseImplementations;
using System.ComponentModel.Composition;
using System.Windows;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
    public class BaseSourceWrapperViewModel<T> : BaseViewModel<T>, IBaseSourceWrapperViewModel
        where T : BaseSourceWrapper
    {
        #region Public Properties

        public SourceBlock SourceBlock { get; private set; }

        bool m_isSelected;
        public bool IsSelected
        {
            get { return m_isSelected; }
            protected set
            {
                if (m_isSelected == value)
                    return;

                m_isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        #endregion Public Properties

        #region Constructors

        public BaseSourceWrapperViewModel(T wrapper, SourceBlock block)
        {
            // The block is stored before Model is set, so it is already available to any code that
            // runs when the model is assigned.
            SourceBlock = block;
            Model = wrapper;
        }

        #endregion Constructors
    }
}
