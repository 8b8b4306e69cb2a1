/*
 * Drives the workspace tool bar: three groups of workspace states (design, config, tune) plus
 * standalone select, selection and locating states, where the selected group and button index
 * decide which state the parent Workspace is put in. Changes to SelectedGroup and
 * CurrentSelectedIndex go through applySelectedState, which asks WorkspaceStateChangeRequested
 * listeners first and rolls the index back if one cancels. The parent's IsInstallMode and
 * amplifier collection add or remove the optional zones, controls, routing and auto-setup states
 * at fixed positions, dropping to select mode if the removed state was active. It also handles
 * keyboard shortcuts, view mode cycling, mute button state and delete permission.
 */
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Workspace;
using Armonia.Workspace.Enums;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.States.Tune;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows.Input;

using DalroVio.Audio.Common.InstallSys;
using DalroVio.Extensions;

namespace Armonia.Workspace.ViewModels
{
    [Guid("0C102AD3-607F-42E5-BF09-88284D81384C")]
    public class WorkspaceToolBar : LocalizableScreen
    {
        /// <summary>
        /// This and the next two states are not group buttons; they are reached through SelectMode,
        /// SelectModeSelection and LocatingViewHost.
        /// </summary>
        private readonly SelectMode m_selectMode = null;
        private readonly SelectModeSelection m_selectModeSelection = null;
        private readonly LocatingViewHost m_locatingViewHost = null;
        /// <summary>
        /// Optional states created once and reused by the toggle methods, so identity comparisons
        /// with Parent.WorkspaceState find them.
        /// </summary>
        private readonly ConfigAutoSetup m_autoSetup = null;
        private readonly DesignZones m_zones = null;
        private readonly DesignControls m_controls = null;

        public event EventHandler<WorkspaceStateChangeRequestedEventArgs> WorkspaceStateChangeRequested;

        private bool m_canDeleteEntities = false;
        /// <summary>
        /// -1 means no group button is active (select mode or another standalone state); 0 and
        /// above index into SelectedGroup.WorkspaceStates.
        /// </summary>
        private int m_currentSelectedIndex = 0;
        private WorkspaceStateGroup m_selectedGroup = null;
        private bool m_selectModeChecked = false;
        private bool m_CanMute;
        private bool m_CanUnMute;
        private ConfigRouting m_routing;

        public event EventHandler<WorkspaceStateGroupChangeRequestedEventArgs> WorkspaceStateGroupChangeRequested;

        public Workspace Parent { get; private set; }

        public BindableCollection<WorkspaceStateGroup> WorkspaceStateGroups { get; private set; }

        public bool CanDeleteEntities
        {
            get { return m_canDeleteEntities; }
            set
            {
                if (m_canDeleteEntities == value)
                    return;

                m_canDeleteEntities = value;
                NotifyOfPropertyChange(() => CanDeleteEntities);
            }
        }

        public WorkspaceStateGroup SelectedGroup
        {
            get { return m_selectedGroup; }
            set
            {
                if (m_selectedGroup == value)
                    return;

                // The listeners (the solo bands) may refuse to leave the group.
                var request = new WorkspaceStateGroupChangeRequestedEventArgs(m_selectedGroup, value);
                WorkspaceStateGroupChangeRequested?.Invoke(this, request);
                // On cancel the field is untouched; re-raising the notification lets bindings read
                // the unchanged group again.
                if (request.Cancel)
                {
                    NotifyOfPropertyChange(() => SelectedGroup);
                    return;
                }

                // The outgoing group keeps its index, so returning to it restores the same button,
                // or select mode when the index was -1.
                if (m_selectedGroup != null)
                    m_selectedGroup.CurrentSelectedIndex = CurrentSelectedIndex;

                m_selectedGroup = value;
                NotifyOfPropertyChange(() => SelectedGroup);

                if (m_selectedGroup != null)
                {
                    // A group never visited still has the default index 0, so its first state is
                    // focused.
                    if (m_selectedGroup.CurrentSelectedIndex == -1)
                        this.SelectMode();
                    else
                        this.FocusToolBar(m_selectedGroup.CurrentSelectedIndex);
                }
                else
                {
                    // With no group, FocusToolBar and applySelectedState both return at their null
                    // guards.
                    this.FocusToolBar(0);
                }
                // This call is needed when the index does not change. For example, with index 2 in
                // both the old and the new group, the CurrentSelectedIndex setter sees no change
                // and would not apply the new group's state. When the setter did apply it, this
                // call returns early because the state already matches.
                applySelectedState();
            }
        }

        public IEnumerable<BaseWorkspaceState> AvailableWorkspaceStates
        {
            get
            {
                // Combines the states of every group with the standalone and optional instances
                // through Merge. Distinct keeps one entry for a state found in both places, such
                // as m_zones while it sits in the design group.
                return this.WorkspaceStateGroups.SelectMany(x => x.WorkspaceStates).Merge(m_selectMode, m_selectModeSelection, m_autoSetup, m_locatingViewHost, m_zones, m_routing, m_controls).Distinct();
            }
        }

        public bool CanMute
        {
            get { return m_CanMute; }
            set {
                if (m_CanMute == value)
                    return;

                m_CanMute = value;
                NotifyOfPropertyChange(() => CanMute);
            }
        }

        public bool CanUnMute
        {
            get { return m_CanUnMute; }
            set
            {
                if (m_CanUnMute == value)
                    return;

                m_CanUnMute = value;
                NotifyOfPropertyChange(() => CanUnMute);
            }
        }

        public int CurrentSelectedIndex
        {
            get { return m_currentSelectedIndex; }
            set
            {
                if (m_currentSelectedIndex != value)
                {
                    m_currentSelectedIndex = value;

                    // Any real button index clears the select mode check; -1 leaves the check as
                    // the caller set it.
                    if (m_currentSelectedIndex != -1)
                        SelectModeChecked = false;

                    NotifyOfPropertyChange(() => CurrentSelectedIndex);
                    // Runs after the notification, so a refused change raises CurrentSelectedIndex
                    // a second time with the rolled-back value.
                    applySelectedState();
                }

            }
        }


        public IShell Shell { get; private set; }

        public bool SelectModeChecked
        {
            get { return m_selectModeChecked; }
            set
            {
                if (m_selectModeChecked == value)
                    return;

                m_selectModeChecked = value;

                // Only checking calls Parent.Show; unchecking just notifies.
                if (value)
                {
                    Parent.Show();
                }


                NotifyOfPropertyChange(() => SelectModeChecked);
            }
        }

        public BaseWorkspaceState SelectModeIstance
        {
            get { return m_selectMode; }
        }

        public WorkspaceToolBar(Workspace parent)
        {
            Parent = parent;
            // The optional states are created before the groups are filled, because the toggle
            // calls below insert them into those groups.
            m_autoSetup = new ConfigAutoSetup(Parent);
            m_zones = new DesignZones(Parent);
            m_routing = new ConfigRouting(Parent);
            m_controls = new DesignControls(Parent);

            this.WorkspaceStateGroups = new BindableCollection<WorkspaceStateGroup>()
            {
                 new WorkspaceStateGroup(LocalizationManager.GetResource<string>(TextKeysWorkspace.StateDesign),new List<BaseWorkspaceState>() { new DesignAdd(Parent),new DesignLink(Parent),new DesignMatch(Parent)}),

                new WorkspaceStateGroup(LocalizationManager.GetResource<string>(TextKeysWorkspace.StateConfig),new List<BaseWorkspaceState>() { new ConfigIP(Parent),new ConfigPreset(Parent),new ConfigInput(Parent),
                    new ConfigMatrix(Parent),new ConfigDamping(Parent), new ConfigMains(Parent)}),

                new WorkspaceStateGroup(LocalizationManager.GetResource<string>(TextKeysWorkspace.StateTune),new List<BaseWorkspaceState>() { new TuneChStrip(Parent),new TuneMuteSolo(Parent),
                    new TuneShading(Parent),new TuneTestSys(Parent) ,new TuneImpedance(Parent)}),


            };

            foreach (var workspaceStateGroup in this.WorkspaceStateGroups)
                workspaceStateGroup.PropertyChanged += workspaceStateGroup_PropertyChanged;

            // Assigned to the field so no change request is raised and no state is applied while
            // constructing; select mode is set explicitly below.
            m_selectedGroup = this.WorkspaceStateGroups.First();

            m_selectMode = new SelectMode(Parent);
            m_selectModeSelection = new SelectModeSelection(Parent);
            m_locatingViewHost = new LocatingViewHost(Parent);

            // Get the presentation Shell from the root.
            Shell = IoC.Get<IShell>();

            //Inizialize Buttons
            toggleZones();
            // Controls goes in after zones because both use fixed indices in the design group:
            // [Add, Link, Match] becomes [Add, Link, Zones, Match], then [Add, Link, Zones,
            // Controls, Match].
            toggleControls();
            toggleAutoSetup();
            // Routing is placed after auto-setup for the same reason. With auto-setup the config
            // group starts IP, Preset, AutoSetup, Routing, Input; without it, IP, Preset, Input,
            // Routing, Matrix.
            toggleRouting();
            ((INotifyCollectionChanged)Parent.AmplifiersEntities).CollectionChanged += AmplifiersEntities_CollectionChanged;
            // Fields are set directly, so starting in select mode raises no notification, no
            // Parent.Show call and no change request.
            m_currentSelectedIndex = -1;
            m_selectModeChecked = true;
            Parent.WorkspaceState = m_selectMode;
            EvaluateCanDeleteEntities();
            // Subscribed last so the state changes made above trigger no handler;
            // EvaluateCanDeleteEntities is called by hand instead.
            Parent.PropertyChanged += WorkspaceState_PropertyChanged;
        }

        /// <summary>
        /// Puts the workspace in the state the tool bar shows (the selected group's state at CurrentSelectedIndex), once
        /// the listeners agree; a refused change shows the workspace's state again.
        /// </summary>
        private void applySelectedState()
        {
            // -1 and any index past the group's end, for example after a state was removed, leave
            // the workspace as it is.
            if (m_selectedGroup == null || m_currentSelectedIndex < 0 || m_currentSelectedIndex >= m_selectedGroup.WorkspaceStates.Count)
                return;

            var newState = m_selectedGroup.WorkspaceStates[m_currentSelectedIndex];
            // Re-selecting the active state raises no change request.
            if (Parent.WorkspaceState == newState)
                return;

            var request = new WorkspaceStateChangeRequestedEventArgs(Parent.WorkspaceState, newState);
            WorkspaceStateChangeRequested?.Invoke(this, request);
            if (!request.Cancel)
            {
                Parent.WorkspaceState = newState;
                return;
            }

            // The field is written directly so the setter is not re-entered. IndexOf gives -1 when
            // the workspace's actual state is not in this group, so no button shows as active.
            m_currentSelectedIndex = m_selectedGroup.WorkspaceStates.IndexOf(Parent.WorkspaceState);
            NotifyOfPropertyChange(() => CurrentSelectedIndex);
        }

        private void AmplifiersEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Auto-setup is shown while any amplifier provides auto-setup and hidden otherwise.
            this.toggleAutoSetup();
        }

        private void toggleZones()
        {
            var firstGroup = WorkspaceStateGroups[0];
            if (Parent.IsInstallMode)
            {
                // Index 2 places zones right after DesignAdd and DesignLink.
                firstGroup.AddWorkspaceState(m_zones, 2);
            }
            else
            {
                // Switching away first keeps the workspace out of a state that no longer has a
                // button.
                if (Parent.WorkspaceState == m_zones)
                {
                    this.SelectMode();
                }
                firstGroup.RemoveWorkspaceState(m_zones);
            }

        }

        private void toggleRouting()
        {
            var firstGroup = WorkspaceStateGroups[1];
            if (Parent.IsInstallMode)
            {
                // The resulting position depends on whether auto-setup is already present at index
                // 2.
                firstGroup.AddWorkspaceState(m_routing, 3);
            }
            else
            {
                if (Parent.WorkspaceState == m_routing)
                {
                    this.SelectMode();
                }
                firstGroup.RemoveWorkspaceState(m_routing);
            }

        }

        private void toggleControls()
        {
            var firstGroup = WorkspaceStateGroups[0];
            if (Parent.IsInstallMode)
            {
                firstGroup.AddWorkspaceState(m_controls, 3);
            }
            else
            {
                if (Parent.WorkspaceState == m_controls)
                {
                    this.SelectMode();
                }
                firstGroup.RemoveWorkspaceState(m_controls);
            }

        }

        private void toggleAutoSetup()
        {
            var secondGroup = WorkspaceStateGroups[1];
            if (Parent.AmplifiersEntities.OfType<IProvideAutoSetup>().Any())
            {
                // The Contains check is needed because every amplifier collection change calls
                // this method.
                if (!secondGroup.WorkspaceStates.Contains(m_autoSetup))
                    secondGroup.AddWorkspaceState(m_autoSetup, 2);
            }
            else
            {
                if (Parent.WorkspaceState == m_autoSetup)
                    this.SelectMode();

                // Removing a state that is not present leaves the collection unchanged.
                secondGroup.RemoveWorkspaceState(m_autoSetup);

            }

        }

       

        #region event handlers

        private void WorkspaceState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A workspace state change re-evaluates delete permission. An install mode change adds
            // or removes the three install-only states in the same order as the constructor.
            if (e.PropertyName == nameof(Workspace.WorkspaceState))
                EvaluateCanDeleteEntities();
            else if (e.PropertyName == nameof(Parent.IsInstallMode))
            {
                toggleZones();
                toggleControls();
                toggleRouting();
            }
        }



        private void EvaluateCanDeleteEntities()
        {
            // Deleting is allowed only in DesignAdd, DesignMatch, SelectMode, DesignZones and
            // DesignControls; every other state disables it.
            if ((Parent.WorkspaceState is DesignAdd) || (Parent.WorkspaceState is DesignMatch) || (Parent.WorkspaceState is SelectMode _) || (Parent.WorkspaceState is DesignZones) || (Parent.WorkspaceState is DesignControls))
                CanDeleteEntities = true;
            else
                CanDeleteEntities = false;
        }

        void workspaceStateGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Group alarm changes are forwarded so the parent can recompute its own flag.
            if (e.PropertyName == nameof(WorkspaceStateGroup.IsInAlarm))
                Parent.UpdateIsInAlarm();
        }
        #endregion

        #region public methods

        #region viewModeChange
        private void viemModeChangeSelected(int index)
        {
            // 0, 1 and 2 select Amplifiers, Speakers and DualView; any other index is ignored.
            switch (index)
            {
                case 0:
                    this.Parent.ViewMode = WorkspaceViewMode.Amplifiers;
                    break;
                case 1:
                    this.Parent.ViewMode = WorkspaceViewMode.Speakers;
                    break;
                case 2:
                    this.Parent.ViewMode = WorkspaceViewMode.DualView;
                    break;
            }
        }

        public void ToggleViewMode()
        {
            // Cycles Amplifiers to Speakers to DualView and back to Amplifiers.
            switch (this.Parent.ViewMode)
            {
                case WorkspaceViewMode.Amplifiers:
                    viemModeChangeSelected(1);
                    break;
                case WorkspaceViewMode.Speakers:
                    viemModeChangeSelected(2);
                    break;
                case WorkspaceViewMode.DualView:
                    viemModeChangeSelected(0);
                    break;
            }
        }
        #endregion

        public void DeleteSelectedItems()
        {
            // Locking Shield ----------------
            if (CanDeleteEntities)
            {
                // Nothing is deleted while the shell locks user interaction, or whenever the
                // current state disallows deletion.
                if (Shell.LockUserInteraction)
                    return;
                else
                    Parent.DeleteSelectedItems();
            }

        }
        public void CheckMuteUnMute()
        {
            // Groups are skipped, so only individual entities that provide mutes are inspected.
            var list = Parent.GetAllEntities().Where(x => !(x is IGroup)).OfType<IProvideWsMutes>().ToList();

            bool canMute = false;
            bool canUnMute = false;

            foreach (var item in list)
            {
                foreach (var wsMutes in item.SupportedMutes)
                {
                    // Multi-component mutes are judged by BaseEditableState and single ones by
                    // EditableState. A true state enables CanUnMute; a false one enables CanMute.
                    if (wsMutes.ProvideOutMute is DalroVio.Entities.Components.Generic.IEditableMultiComponent<bool> multiCompBool)
                    {
                        if (multiCompBool.BaseEditableState)
                        {
                            canUnMute = true;
                        }
                        else {
                            canMute = true;
                        }
                    }
                    else
                    {
                        if (wsMutes.ProvideOutMute.EditableState)
                        {
                            canUnMute = true;
                        }
                        else
                        {
                            canMute = true;
                        }
                    }
                    // Once both flags are set the answer cannot change, so the remaining mutes and
                    // entities are skipped. With no entities, both flags stay false.
                    if (canMute && canUnMute)
                        break;
                }
                if (canMute && canUnMute)
                    break;
            }
            CanMute = canMute;
            CanUnMute = canUnMute;
        }
        #region focus workspace

        public void FocusDesignToolBar(int index)
        {
            // Indexes beyond the group list are ignored, and a refused group change leaves
            // SelectedGroup as it was.
            if (WorkspaceStateGroups.Count > index)
            {
                this.SelectedGroup = WorkspaceStateGroups[index];
            }
        }

        public void FocusSelectMode(object obj)
        {
            this.SelectMode();
        }

        public void FocusToolBar(int index)
        {
            // Out-of-range indexes and inaccessible ACL-restricted states are ignored, so the
            // current button stays active.
            if (this.SelectedGroup == null || this.SelectedGroup.WorkspaceStates == null || this.SelectedGroup.WorkspaceStates.Count <= index)
                return;

            // check ACL
            if (this.SelectedGroup.WorkspaceStates[index] is AclRestrictedWorkspaceState tmpAclState && !tmpAclState.IsAccessible)
                return;

            // The setter applies the state, unless the index is unchanged.
            this.CurrentSelectedIndex = index;
        }

        public void TryActivateWorkspaceState(BaseWorkspaceState workspaceState)
        {
            // check ACL
            if (workspaceState is AclRestrictedWorkspaceState tmpAclState && !tmpAclState.IsAccessible)
                return;

            // Activates the first group containing the state; a state in no group changes nothing.
            foreach (var group in WorkspaceStateGroups)
            {
                var index = group.WorkspaceStates.IndexOf(workspaceState);
                if (index >= 0)
                {
                    this.SelectedGroup = group;
                    this.CurrentSelectedIndex = index;
                    break;
                }
            }
        }

        #endregion

        #region workspace Actions
        public void MuteAll()
        {
            // The mute buttons are re-evaluated after every mute or unmute.
            Parent.ManageMute(true);
            this.CheckMuteUnMute();
        }
       

        public void OnKeyDown(Key key, ModifierKeys modifiers)
        {
            // Only unmodified keys are handled, and none at all while an entity pane is active.
            if (modifiers != ModifierKeys.None)
                return;

            if (Parent.ActiveItem is EntityViewModelWorkspacePane)
                return;

            switch (key)
            {
                // Cancel and Delete both delete.
                case Key.Cancel:
                case Key.Delete:
                    DeleteSelectedItems();
                    break;

                // Q, W, E and R ask for groups 0 to 3, relying on FocusDesignToolBar's bounds
                // check.
                case Key.Q:
                    FocusDesignToolBar(0);
                    break;
                case Key.W:
                    FocusDesignToolBar(1);
                    break;
                case Key.E:
                    FocusDesignToolBar(2);
                    break;
                case Key.R:
                    FocusDesignToolBar(3);
                    break;

                // A, S and D set the view mode directly instead of cycling it.
                case Key.A:
                    viemModeChangeSelected(0);
                    break;
                case Key.S:
                    viemModeChangeSelected(1);
                    break;
                case Key.D:
                    viemModeChangeSelected(2);
                    break;

                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                    // The digit keys are consecutive, so key - Key.D1 maps D1 to button 0 and D3
                    // to button 2. Buttons past the group's end are ignored.
                    FocusToolBar(key - Key.D1);
                    break;

                default:
                    // Any other key enters select mode when it matches the layout-specific key
                    // chosen by isKeyTheWantedKey.
                    if (isKeyTheWantedKey(key))
                        SelectMode();
                    break;
            }
        }

        private bool isKeyTheWantedKey(Key eKey)
        {
            // Picks the OEM key for the current input language from its two-letter code. English
            // is the one case that also checks the full name, telling en-US apart from other
            // regions.
            CultureInfo currentInputLanguage = InputLanguageManager.Current.CurrentInputLanguage;

            string inputLanguageName = null;

            // If reading NativeName fails, the name stays null and the final check is skipped.
            try
            {
                inputLanguageName = currentInputLanguage.NativeName;
            }
            catch (Exception)
            {
            }
            bool retValue;
            switch (currentInputLanguage.TwoLetterISOLanguageName.ToLowerInvariant())
            {
                case "it":
                case ("nb"):
                    {
                        retValue = (eKey == Key.Oem5);
                        // For this one layout and code page combination, Oem102 is accepted as
                        // well as Oem5.
                        if (currentInputLanguage.KeyboardLayoutId == 1040 && currentInputLanguage.TextInfo.OEMCodePage == 850)
                        {
                            retValue = (retValue || (eKey == Key.Oem102));
                        }
                    }
                    break;
                case "fr":
                    {
                        retValue = (eKey == Key.Oem7);
                        break;
                    }
                case "ga":
                    {
                        retValue = (eKey == Key.Oem8);
                        break;
                    }
                case "ar":
                case "af":
                case "cs":
                case "ja":
                case "ru":
                case "hr":
                case "sq":
                case "zh":
                    {
                        retValue = (eKey == Key.Oem3);
                        break;
                    }
                case "en":
                    {
                        if (currentInputLanguage.Name == "en-US")
                            retValue = (eKey == Key.Oem3);
                        else
                            retValue = (eKey == Key.Oem8);
                        break;
                    }
                default:
                    retValue = (eKey == Key.Oem5);
                    break;
            }

            // Any input language whose native name contains "parallels" also accepts Oem5.
            if (inputLanguageName != null && inputLanguageName.ToLower().Contains("parallels"))
            {
                retValue = retValue || eKey == Key.Oem5;
            }
            return retValue;
        }

        public void SelectMode()
        {
            SelectMode(true);
        }

        public void SelectModeSelection(Type type, IShellPane backPane, BaseWorkspaceState oldState, string title, string name)
        {
            // Same order as SelectMode: check the select button, clear the index, then set the
            // state directly without a change request.
            this.SelectModeChecked = true;
            this.CurrentSelectedIndex = -1;
            m_selectModeSelection.TypeToSelect = type;
            m_selectModeSelection.BackPane = backPane;
            // When entering selection again from the selection state itself, the earlier OldState
            // is kept so the way back is not lost.
            if(oldState!=m_selectModeSelection)
                m_selectModeSelection.OldState = oldState;
            m_selectModeSelection.SectionTitle = title;
            m_selectModeSelection.ItemName = name;
            Parent.WorkspaceState = m_selectModeSelection;
        }

        public void SelectMode(bool showAsSelected)
        {
            // Passing false enters select mode without checking its button.
            this.SelectModeChecked = showAsSelected;
            this.CurrentSelectedIndex = -1;
            Parent.WorkspaceState = m_selectMode;
        }

        public void LocatingViewHost(IViewsHost item, BaseWorkspaceState oldState)
        {
            // Unlike the select mode entries, this leaves SelectModeChecked as it is.
            this.CurrentSelectedIndex = -1;
            m_locatingViewHost.ViewsHost = item;
            m_locatingViewHost.PreviousWorkspaceState = oldState;
            Parent.WorkspaceState = m_locatingViewHost;
        }

        #endregion
        #region Controls

        public void ControlsMode()
        {
            // The state is set directly, without a change request, even though controls may also
            // be a button in the design group.
            this.CurrentSelectedIndex = -1;
            Parent.WorkspaceState = m_controls;
        }

        #endregion

        #region Mute All
        public void UnmuteAll()
        {
            Parent.ManageMute(false);
            this.CheckMuteUnMute();
        }
        #endregion


        public bool OnWorkspaceStateGroupChangeRequested(WorkspaceStateGroup oldValue, WorkspaceStateGroup newValue)
        {
            // Returns true when nobody listens or no listener cancels; this only asks and changes
            // nothing.
            var handler = WorkspaceStateGroupChangeRequested;
            if (handler != null)
            {
                WorkspaceStateGroupChangeRequestedEventArgs eventArgs = new WorkspaceStateGroupChangeRequestedEventArgs(oldValue, newValue);
                handler(this, eventArgs);
                return !eventArgs.Cancel;
            }
            else
                return true;
        }

        public bool OnWorkspaceStateChangeRequested(BaseWorkspaceState oldValue, BaseWorkspaceState newValue)
        {
            var handler = WorkspaceStateChangeRequested;
            if (handler != null)
            {
                WorkspaceStateChangeRequestedEventArgs eventArgs = new WorkspaceStateChangeRequestedEventArgs(oldValue, newValue);
                handler(this, eventArgs);
                return !eventArgs.Cancel;
            }
            else
                return true;
        }
        #endregion
    }
}
