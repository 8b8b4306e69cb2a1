using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    /// <summary>
    /// Exposes methods to be bound inside a <see cref="GenericProcessingBlockViewModel{T}"/> where <c>T</c> is of type <see cref="SourceBlock"/>.
    /// </summary>
    public class SourcesWrappersViewModel : GenericProcessingBlockViewModel<SourceBlock>
    {
        private SourceGroupWrapperViewModel m_currentFormat;
        private IBaseSourceWrapperViewModel m_currentInputDevices;

        /// <summary>
        /// Gets the list of all available sources.
        /// </summary>
        public IReadOnlyList<IBaseSourceWrapperViewModel> AvailableSources { get; private set; }
        public SourceGroupWrapperViewModel CurrentFormat
        {
            get => m_currentFormat;
            internal set
            {
                if (m_currentFormat == value)
                    return;

                m_currentFormat = value;
                // Changing the format resets the input to the first selected child of the new
                // group, or null when no child is selected or the format is null.
                CurrentInput = m_currentFormat?.Childs.FirstOrDefault(x => x.IsSelected);
                OnPropertyChanged(nameof(CurrentFormat));
            }
        }
        public IBaseSourceWrapperViewModel CurrentInput
        {
            get => m_currentInputDevices;
            internal set
            {
                if (m_currentInputDevices == value)
                    return;

                m_currentInputDevices = value;
                OnPropertyChanged(nameof(CurrentInput));
                // The patcher receives the input itself when it is patchable, otherwise its
                // provided patchable; a plain source gives null.
                Patcher.SetPatchable(value as IAoipPatchable ?? (value as IProvideAoipPatchable)?.AoipPatchable);
            }
        }

        /// <summary>
        /// Gets the current <see cref="AoipDevicePatcherViewModel"/> model.
        /// </summary>
        public AoipDevicePatcherViewModel Patcher { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SourcesWrappersViewModel"/>.
        /// </summary>
        public SourcesWrappersViewModel() : base()
        {
            Patcher = new AoipDevicePatcherViewModel();
        }

        /// <summary>
        /// This method is invoked by the view when it has been loaded into the visual tree.
        /// </summary>
        internal void OnViewLoaded()
        {
            // Only a group can become the current format; a selected top-level plain source yields
            // null here.
            CurrentFormat = AvailableSources.FirstOrDefault(x => x.IsSelected) as SourceGroupWrapperViewModel;
            // Setting the format has already picked this input, so this assignment usually finds
            // no change and returns early.
            CurrentInput = CurrentFormat?.Childs.FirstOrDefault(x => x.IsSelected);
        }

        /// <summary>
        /// This method is invoked by the view when it has been unloaded from the visual tree.
        /// </summary>
        internal void OnViewUnLoaded()
        {
            // Clearing the format also clears the input and the patcher through the CurrentFormat
            // setter.
            CurrentFormat = null;
        }

        /// <inheritdoc />
        protected override void DisposeComponents()
        {
            foreach (var source in AvailableSources)
                source.Dispose();

            base.DisposeComponents();
        }

        /// <inheritdoc />
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var temp = new List<IBaseSourceWrapperViewModel>();
            // With no provider the list stays empty rather than null, so later enumeration and
            // disposal still work.
            var provider = Model.GetAvailableSourcesProvider();
            if (provider != null)
            {
                foreach (var baseWrapper in provider.AvailableSources)
                {
                    IBaseSourceWrapperViewModel vm;
                    if (baseWrapper is SourceWrapper)
                    {
                        // Dante is tested first because a Dante wrapper also matches
                        // SourceWrapper.
                        if (baseWrapper is DanteSourceWrapper d)
                            vm = new DanteSourceWrapperViewModel(d, Model);
                        else
                            vm = new SourceWrapperViewModel((SourceWrapper)baseWrapper, Model);
                    }
                    else if (baseWrapper is SourceGroupWrapper @group)
                    {
                        vm = new SourceGroupWrapperViewModel(@group, Model);
                    }
                    else continue;
                    temp.Add(vm);
                }
            }
            AvailableSources = temp.AsReadOnly();
        }

        /// <summary>
        /// Determine which source should be selected.
        /// </summary>
        /// <param name="toSelect">The source that has been selected.</param>
        public virtual void SelectSource(SourceWrapper toSelect)
        {
            // Null input or an unassigned model leaves the current source unchanged.
            if (toSelect == null)
                return;

            var model = Model;
            if (model == null)
                return;

            // Only the editable state is written; each source view model observes this property to
            // update its selection.
            model.Source.EditableState = toSelect.Source;
        }
    }
}
