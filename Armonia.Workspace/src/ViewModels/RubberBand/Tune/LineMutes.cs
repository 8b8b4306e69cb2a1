/*
 * Drives the mute panel for the current selection and also runs a workspace-wide solo mode. Each
 * time the workspace selection changes, the visible selected line wrappers are fed into aggregate
 * mute view models: one group mute, one speaker mute and one output mute per way position. Each
 * reports all-on, all-off or mismatch, and the speaker and output mutes write user changes back to
 * every member. Turning solo on from Off records every main mute in m_storedState, mutes
 * everything and then unmutes the selection; turning it Off restores that record. While solo is
 * active, deployment and a locked shell at deactivation switch it off, and toolbar state or group
 * changes ask the user to switch it off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Armonia.Workspace.ViewModels.RubberBand.Tune.Enums;
using Caliburn.Micro;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows.Dialogs;
using IProvideOverallMute = DalroVio.Audio.Common.Interfaces.IProvideOverallMute;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    /// <summary>
    /// The Line Mutes rubberband view model
    /// </summary>
    public class LineMutes : BaseRubberBand
    {
        #region Inner types

        /// <summary>
        /// Combines one boolean and one description taken from many components of type T into a
        /// single tri-state value, and tracks later changes on any component that raises
        /// PropertyChanged.
        /// </summary>
        public abstract class BaseMuteViewModel<T> : MissmatchableBooleanViewModel
        {
            /// <summary>
            /// The components currently aggregated; replaced as a whole by UpdateSelection.
            /// </summary>
            protected List<T> m_components;
            private string m_descritpion;

            protected BaseMuteViewModel() : base(true)
            {
                m_components = new List<T>();
            }

            public string Description
            {
                get { return m_descritpion; }
                private set
                {
                    if (value == m_descritpion)
                        return;
                    m_descritpion = value;
                    OnPropertyChanged(nameof(Description));
                }
            }

            protected abstract bool GetBoolValueFrom(T component);
            protected abstract string GetBoolValuePropertyName();
            protected abstract string GetDescriptionFrom(T component);
            protected abstract string GetDescriptionPropertyName();

            /// <summary>
            /// Re-derives only the aggregate that the changed property feeds. Value changes are
            /// ignored while the base Updating flag is set, so a change that this view model is
            /// itself pushing out is not read back halfway through.
            /// </summary>
            private void component_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == GetBoolValuePropertyName())
                {
                    if (this.Updating)
                        return;

                    this.EvaluateValue();
                }
                else if (e.PropertyName == GetDescriptionPropertyName())
                    this.EvaluateDescription();
            }

            /// <summary>
            /// Only components that implement INotifyPropertyChanged are passed in, so the rest are
            /// read once at selection time and never tracked.
            /// </summary>
            private void attachPropertyChanged(IEnumerable<System.ComponentModel.INotifyPropertyChanged> propertyChangeble)
            {
                foreach (var component in propertyChangeble)
                    component.PropertyChanged += component_PropertyChanged;
            }

            private void detachPropertyChanged(IEnumerable<System.ComponentModel.INotifyPropertyChanged> propertyChangeble)
            {
                foreach (var component in propertyChangeble)
                    component.PropertyChanged -= this.component_PropertyChanged;
            }

            /// <summary>
            /// Unhooks from every component before dropping the list, so the components no longer
            /// call back into a disposed view model.
            /// </summary>
            protected override void DisposeManagedResources()
            {
                this.detachPropertyChanged(m_components.OfType<System.ComponentModel.INotifyPropertyChanged>());
                m_components.Clear();
                base.DisposeManagedResources();
            }

            /// <summary>
            /// Duplicate descriptions collapse into one, so components described "L", "L" and "R"
            /// give "L/R".
            /// </summary>
            protected void EvaluateDescription()
            {
                var distinct = m_components.Select(GetDescriptionFrom).Distinct();
                this.Description = string.Join("/", distinct);
            }

            /// <summary>
            /// All true gives Value true, none true gives Value false, and a mix sets IsMismatch
            /// while leaving Value as it was. For example, wrappers muted as true, false and true
            /// give a mismatch.
            /// </summary>
            protected void EvaluateValue()
            {
                if (m_components.All(GetBoolValueFrom))
                {
                    this.IsMismatch = false;
                    this.Value = true;
                }
                else if (m_components.Any(GetBoolValueFrom))
                    this.IsMismatch = true;
                else
                {
                    this.IsMismatch = false;
                    this.Value = false;
                }
            }

            /// <summary>
            /// Handlers are detached before the list is cleared so the old components stop calling
            /// in. A null or empty selection returns early, so Value and Description keep their
            /// last values and no handlers are attached.
            /// </summary>
            public void UpdateSelection(IEnumerable<T> components)
            {
                this.detachPropertyChanged(m_components.OfType<System.ComponentModel.INotifyPropertyChanged>());

                m_components.Clear();
                if (components != null)
                    m_components.AddRange(components);

                if (m_components.Count == 0)
                    return;

                this.EvaluateValue();
                this.EvaluateDescription();
                this.attachPropertyChanged(m_components.OfType<System.ComponentModel.INotifyPropertyChanged>());
            }
        }

        /// <summary>
        /// Aggregates the OverallGroupMute flag of each selected item's overall mute provider.
        /// </summary>
        public class GroupMuteViewModel : BaseMuteViewModel<IProvideOverallMute>
        {
            protected override bool GetBoolValueFrom(IProvideOverallMute component)
            {
                // A null provider counts as not muted, so it turns an otherwise all-muted
                // selection into a mismatch.
                return component != null && component.OverallGroupMute;
            }

            protected override string GetBoolValuePropertyName()
            {
                return "OverallGroupMute";
            }

            protected override string GetDescriptionFrom(IProvideOverallMute component)
            {
                return string.Empty;
            }

            protected override string GetDescriptionPropertyName()
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Aggregates line mute wrappers and, unlike the group mute, pushes a user change back to
        /// each wrapper.
        /// </summary>
        public class MuteViewModel : BaseMuteViewModel<LineMutesComponentsWrapper.LineMuteWrapper>
        {
            public MuteViewModel()
            {
                this.OnValueChanged = onValueChanged;
            }

            /// <summary>
            /// Writes the new value to every non-null wrapper in the current selection; each
            /// wrapper then raises its own Value change, which is skipped while Updating is set.
            /// </summary>
            private void onValueChanged(bool newValue)
            {
                if (m_components == null)
                    return;

                foreach (var lineMuteWrapper in m_components.Where(x => x != null))
                    lineMuteWrapper.Value = newValue;
            }

            protected override bool GetBoolValueFrom(LineMutesComponentsWrapper.LineMuteWrapper component)
            {
                return component.Value;
            }

            protected override string GetBoolValuePropertyName()
            {
                return "Value";
            }

            protected override string GetDescriptionFrom(LineMutesComponentsWrapper.LineMuteWrapper component)
            {
                return component.Description;
            }

            protected override string GetDescriptionPropertyName()
            {
                return "Description";
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the aggregate view models once; their contents are only filled when the
        /// selection changes.
        /// </summary>
        public LineMutes(BaseWorkspaceState parent) : base(parent)
        {
            GroupMute = new GroupMuteViewModel();
            SpeakerMute = new MuteViewModel();
            OutputMutes = new BindableCollection<LineMutes.MuteViewModel>();

            m_storedState = new Dictionary<LineMutesComponentsWrapper, bool>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents the group mute
        /// </summary>
        public GroupMuteViewModel GroupMute { get; }

        /// <summary>
        /// Read straight from the workspace, so the property raises no change of its own;
        /// WorkspaceState_SelectedItemsChanged raises it by name.
        /// </summary>
        public bool IsSelectedItems
        {
            get { return this.Parent.CurrentWorkspace.IsSelectedItems; }
        }

        /// <summary>
        /// Represents the output mutes (grouped by way)
        /// </summary>
        public BindableCollection<MuteViewModel> OutputMutes { get; }

        /// <summary>
        /// Only the Off boundary matters. Moving from Off to any mode stores and applies solo,
        /// moving to Off restores, and switching between two non-Off modes changes nothing, so the
        /// states stored first stay in place.
        /// </summary>
        public SoloMode SelectedSoloMode
        {
            get { return m_selectedSoloMode; }
            set
            {
                if (value == m_selectedSoloMode)
                    return;
                var previous = m_selectedSoloMode;
                m_selectedSoloMode = value;
                NotifyOfPropertyChange(nameof(SelectedSoloMode));
                if (SelectedSoloMode == SoloMode.Off)
                    this.setSoloStatus(false);
                else
                {
                    if (previous == SoloMode.Off)
                        this.setSoloStatus(true);
                }
            }
        }

        /// <summary>
        /// Represents the speaker Inputs mute also if the template has not input columns
        /// </summary>
        public MuteViewModel SpeakerMute { get; }

        #endregion

        #region Methods

        /// <summary>
        /// One-shot handler: once the section change has finished, it selects the unmuted items and
        /// then unsubscribes itself.
        /// </summary>
        private void CurrentWorkspace_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CurrentWorkspace.IsChangingSection))
            {
                if (!this.CurrentWorkspace.IsChangingSection)
                {
                    this.Parent.SelectRange(this.getUnmutedItemsToSelect());
                    this.CurrentWorkspace.PropertyChanged -= CurrentWorkspace_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Turns solo off, restoring the stored mutes, as soon as a deployment starts.
        /// </summary>
        private void installationSystemManagerOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InstallationSystemManager.Instance.IsDeploying))
            {
                if (InstallationSystemManager.Instance.IsDeploying)
                {
                    this.SelectedSoloMode = SoloMode.Off;
                }
            }
        }

        /// <summary>
        /// The aggregates are rebuilt first. With solo active, each new selection is unmuted and
        /// everything else muted, except while m_changeSection is set during a section change.
        /// </summary>
        protected override void WorkspaceState_SelectedItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);
            updateSelectedItems();

            if (this.SelectedSoloMode != SoloMode.Off)
            {
                if (!this.m_changeSection)
                    this.manageAmpliInSolo();
            }

            this.NotifyOfPropertyChange("IsSelectedItems");
        }

        /// <summary>
        /// The required function to manage the solo mode with specific states like Test.
        /// </summary>
        private void WorkspaceToolBar_WorkspaceStateChangeRequested(object sender, WorkspaceStateChangeRequestedEventArgs e)
        {
            // A request that another handler has already cancelled is left alone.
            if (e.Cancel == true)
                return;

            if (this.SelectedSoloMode != SoloMode.Off)
            {
                // Moving to one of these four Tune states keeps solo running; any other target
                // state asks the user first, and a refusal cancels the change.
                if (!(e.NewValue is TuneTestSys) && !(e.NewValue is TuneMuteSolo) && !(e.NewValue is TuneChStrip) && !(e.NewValue is TuneShading))
                    e.Cancel = this.requestManageSolo();
            }
        }

        /// <summary>
        /// The required function to manage the solo mode changing group using the combobox.
        /// </summary>
        private void WorkspaceToolBar_WorkspaceStateGroupChangeRequested(object sender, WorkspaceStateGroupChangeRequestedEventArgs e)
        {
            if (e.Cancel == true)
                return;

            if (this.SelectedSoloMode != SoloMode.Off)
            {
                e.Cancel = this.requestManageSolo();
            }
        }

        /// <summary>
        /// Runs lazily over every main-mute component in the workspace and yields each unmuted one
        /// followed by its ItemsToSelect, so a selection rebuilt from it covers what solo left
        /// audible.
        /// </summary>
        private IEnumerable<object> getUnmutedItemsToSelect()
        {
            foreach (var item in CurrentWorkspace.GetAllEntities().OfType<IProvideMainMute>())
            {
                foreach (var component in item.MainMutes)
                {
                    if (!component.MainMute.Value)
                    {
                        yield return component;

                        if (component.ItemsToSelect != null)
                        {
                            foreach (var itemToSelect in component.ItemsToSelect)
                                yield return itemToSelect;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each visible output way with its position among the visible ways of its own
        /// wrapper. For example, two wrappers with visible ways A0, A1 and B0, B1 yield (0,A0),
        /// (1,A1), (0,B0), (1,B1), so grouping by key links ways at the same position.
        /// </summary>
        private IEnumerable<KeyValuePair<int, LineMutesComponentsWrapper.LineMuteWrapper>> getValidWays(IList<LineMutesComponentsWrapper> sel)
        {
            // Members of every selected speaker way; a way whose parent appears in this list is
            // left out.
            var containedSpeakerables = (from x in sel select x.OutputMutes).SelectMany(x => x).Select(x => x.ComponentParent).OfType<ISpeakerWay>().Select(x => x.Member).Where(x => x != null).ToList();
            foreach (var item in sel)
            {
                var i = 0;
                foreach (var way in item.OutputMutes)
                {
                    if (!way.IsVisible)
                        continue;
                    if (!containedSpeakerables.Contains(way.ComponentParent))
                        yield return new KeyValuePair<int, LineMutesComponentsWrapper.LineMuteWrapper>(i, way);
                    // The index advances for every visible way, including left-out ones, so
                    // positions stay aligned across wrappers.
                    i++;
                }
            }
        }

        /// <summary>
        /// Mutes every main mute in the workspace, then unmutes those of the selected wrappers, so
        /// only the selection stays audible.
        /// </summary>
        private void manageAmpliInSolo()
        {
            this.ApplySolo();

            foreach (var component in Parent.SelectedItems.OfType<LineMutesComponentsWrapper>().ToList())
                component.MainMute.Value = false;
        }

        /// <summary>
        /// Returns the value to store in the request's Cancel flag. OK turns solo off, restoring
        /// the stored mutes, and lets the change proceed; any other answer cancels it.
        /// </summary>
        private bool requestManageSolo()
        {
            var msg = Caliburn.Micro.IoC.Get<IWindowManagerEx>()
                .ShowMessageBox(
                    null,
                    LocalizationManager.GetResource<string>(TextKeysWorkspace.DescriptionMsgDisableSolo),
                    LocalizationManager.GetResource<string>(TextKeysWorkspace.TitleMsgDisableSolo),
                    MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK);

            if (msg == MessageBoxResult.OK)
            {
                this.SelectedSoloMode = SoloMode.Off;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enabling records every main mute value, with a later entry for the same wrapper
        /// overwriting an earlier one, before solo changes them. Disabling writes back only the
        /// wrappers still found in the workspace and recorded; others keep their current value, and
        /// the record is then emptied.
        /// </summary>
        private void setSoloStatus(bool enabled)
        {
            if (enabled)
            {
                var items = CurrentWorkspace.GetAllEntities().OfType<IProvideMainMute>().SelectMany(x => x.MainMutes);

                foreach (var item in items)
                    m_storedState[item] = item.MainMute.Value;

                this.manageAmpliInSolo();
            }
            else
            {
                // Nothing recorded means solo was never applied, so there is nothing to restore.
                if (m_storedState.Count == 0)
                    return;

                var items = CurrentWorkspace.GetAllEntities().OfType<IProvideMainMute>().SelectMany(x => x.MainMutes);

                foreach (var item in items)
                {
                    bool jwidth;
                    if (m_storedState.TryGetValue(item, out jwidth))
                        item.MainMute.Value = jwidth;
                }
                m_storedState.Clear();
            }
        }

        /// <summary>
        /// Old output view models are disposed rather than just removed, so their component
        /// handlers are released. Hidden wrappers are filtered out, and an empty result clears the
        /// group and speaker selections.
        /// </summary>
        private void updateSelectedItems()
        {
            this.OutputMutes.DisposeAllThenClear();

            var selCast = Parent.SelectedItems.OfType<LineMutesComponentsWrapper>()
                .Where(x => x.IsVisible).ToList();

            if (selCast.Count == 0)
            {
                this.GroupMute.UpdateSelection(null);
                this.SpeakerMute.UpdateSelection(null);
                return;
            }

            this.GroupMute.UpdateSelection(selCast.Select(x => x.OverallMuteProvider));
            this.SpeakerMute.UpdateSelection(selCast.Select(x => x.MainMute));

            // One output mute per way position, holding that position's way from each selected
            // wrapper.
            var items = this.getValidWays(selCast).GroupBy(x => x.Key, e => e.Value);

            foreach (var item in items)
            {
                MuteViewModel mute = new MuteViewModel();
                mute.UpdateSelection(item);
                this.OutputMutes.Add(mute);
            }
        }

        #endregion

        #region Overridden Procedure

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.OutputMutes.DisposeAllThenClear();
                this.SpeakerMute.Dispose();
                this.GroupMute.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the TuneMuteSolo state hosts this rubberband.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneMuteSolo;
        }

        /// <summary>
        /// If solo survived the previous deactivation, the unmuted items are selected again, after
        /// any section change still in progress has finished.
        /// </summary>
        protected override void OnActivate()
        {
            if (this.CurrentWorkspace.WorkspaceToolBar != null)
            {
                this.CurrentWorkspace.WorkspaceToolBar.WorkspaceStateGroupChangeRequested += WorkspaceToolBar_WorkspaceStateGroupChangeRequested;
                this.CurrentWorkspace.WorkspaceToolBar.WorkspaceStateChangeRequested += WorkspaceToolBar_WorkspaceStateChangeRequested;
            }


            if (this.SelectedSoloMode != SoloMode.Off)
            {
                if (this.CurrentWorkspace.IsChangingSection)
                    this.CurrentWorkspace.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentWorkspace_PropertyChanged);
                else
                    this.Parent.SelectRange(this.getUnmutedItemsToSelect());
            }

            InstallationSystemManager.Instance.PropertyChanged += installationSystemManagerOnPropertyChanged;

            base.OnActivate();
            // The flag is cleared only after base activation returns, so it is still set while
            // that call runs.
            this.m_changeSection = false;
        }

        /// <summary>
        /// Handlers are removed unconditionally. An Off solo needs no handling, and a locked shell
        /// turns solo off. Otherwise solo stays on and m_changeSection is set so that selection
        /// changes before the next activation do not reapply it.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            InstallationSystemManager.Instance.PropertyChanged -= installationSystemManagerOnPropertyChanged;
            CurrentWorkspace.PropertyChanged -= CurrentWorkspace_PropertyChanged;

            if (this.CurrentWorkspace.WorkspaceToolBar != null)
            {
                this.CurrentWorkspace.WorkspaceToolBar.WorkspaceStateGroupChangeRequested -= WorkspaceToolBar_WorkspaceStateGroupChangeRequested;
                this.CurrentWorkspace.WorkspaceToolBar.WorkspaceStateChangeRequested -= WorkspaceToolBar_WorkspaceStateChangeRequested;
            }

            if (this.SelectedSoloMode == SoloMode.Off)
            {
                base.OnDeactivate(close);
                return;
            }

            if (this.CurrentWorkspace.Shell.LockUserInteraction)
            {
                this.SelectedSoloMode = SoloMode.Off;
                base.OnDeactivate(close);
                return;
            }

            this.m_changeSection = true;

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Mutes every currently unmuted main mute across all workspace entities; it never unmutes.
        /// </summary>
        public void ApplySolo()
        {
            var items = CurrentWorkspace.GetAllEntities().OfType<IProvideMainMute>().ToList();

            foreach (var item in items)
                    foreach (var component in item.MainMutes)
                    {
                        if (component.MainMute.Value == false)
                            component.MainMute.Value = true;
                    }
        }

        #endregion

        /// <summary>
        /// Main mute values recorded when solo was switched on, keyed by wrapper; empty whenever
        /// solo is off.
        /// </summary>
        private readonly Dictionary<LineMutesComponentsWrapper, bool> m_storedState;
        /// <summary>
        /// Set between a deactivation that keeps solo on and the next activation, to suppress solo
        /// handling of selection changes.
        /// </summary>
        private bool m_changeSection;
        private SoloMode m_selectedSoloMode;
    }
}
