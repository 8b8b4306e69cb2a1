using System.ComponentModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    /// <summary>
    /// Exposes methods to be bound inside an <see cref="IBaseSourceWrapperViewModel"/>.
    /// </summary>
    public class SourceWrapperViewModel : BaseSourceWrapperViewModel<SourceWrapper>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourceWrapperViewModel"/> class.
        /// </summary>
        /// <param name="wrapper">Represents the based model.</param>
        /// <param name="block">Represents a persisted block of sources.</param>
        public SourceWrapperViewModel(SourceWrapper wrapper, SourceBlock block) : base(wrapper, block)
        {
        }

        /// <summary>
        /// This event is invoked when the source has changed on the <see cref="SourceBlock"/>.
        /// </summary>
        protected void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the editable source affects selection; other property changes are
            // ignored.
            if (e.PropertyName == nameof(RemoteableComponent<ISignalSource>.EditableState))
                UpdateIsSelected();
        }

        /// <inheritdoc />
        protected override void DisposeComponents()
        {
            // Unsubscribing from the shared block source is required, since the block outlives
            // this view model and would otherwise keep it alive.
            SourceBlock.Source.PropertyChanged -= Source_PropertyChanged;

            base.DisposeComponents();
        }

        /// <inheritdoc />
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            SourceBlock.Source.PropertyChanged += Source_PropertyChanged;
            UpdateIsSelected();
        }

        /// <summary>
        /// Updates the <see cref="BaseSourceWrapperViewModel.IsSelected"/> property.
        /// </summary>
        protected void UpdateIsSelected()
        {
            // Selected exactly when this wrapper's source is the block's editable source, so at
            // most the matching sources show as selected.
            IsSelected = Model.Source == SourceBlock.Source.EditableState;
        }
    }
}
