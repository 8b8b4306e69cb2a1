/*
 * Generic base view model that ties a `BaseSourceWrapper` model to the `SourceBlock` it is shown
 * in and carries a selection flag.
 */
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.ViewModels.Sources;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    public class BaseSourceWrapperViewModel<T> : BaseViewModel<T>, IBaseSourceWrapperViewModel
        where T : BaseSourceWrapper
    {
        #region Properties

        /// <summary>
        /// Only derived classes can change the selection; a notification is raised only when the
        /// value actually changes.
        /// </summary>
        public bool IsSelected { get => m_isSelected; protected set { if (m_isSelected == value) return; m_isSelected = value; OnPropertyChanged(nameof(IsSelected)); } }
        public SourceBlock SourceBlock { get; private set; }

        #endregion

        #region Fields

        private bool m_isSelected;

        #endregion

        #region Constructors

        public BaseSourceWrapperViewModel(T wrapper, SourceBlock block)
        {
            SourceBlock = block;
            Model = wrapper;
        }

        #endregion
    }
}
