/*
 * Runs a system test on an audio workspace. It can drive a tone generator on every amplifier
 * entity, and it can step through each entity's test mutes, unmuting one at a time. Level is sent
 * to all amplifiers whenever it changes. Turning ToneGeneratorEnabled on goes through warning
 * prompts that can lower the level or mute every output first. Mute states are stored when the
 * view activates and offered for revert when it deactivates. The mute walk runs on a background
 * task that TestClick cancels by clearing TestIsRunning and signalling m_sleepManager. Application
 * exit, shell deactivation and audio system reset each switch the generator off on all amplifiers.
 */
using Armonia.UI.Shell;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.Views;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using IAudioPluginHost = DalroVio.Audio.Windows.IAudioPluginHost;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class TestSys : BaseRubberBand
    {
        #region Members

        /// <summary>
        /// Works as an interruptible sleep between test steps. It starts unsignalled, so each
        /// WaitOne runs its full timeout unless TestClick calls Set. Being auto-reset, one Set
        /// releases a single wait and the event then resets itself.
        /// </summary>
        private readonly AutoResetEvent m_sleepManager;
        /// <summary>
        /// Gain sent to every ISupportTuneSystemTest entity through SetSignalGain, both when it
        /// changes and when the generator is enabled.
        /// </summary>
        private double m_level;
        private double m_max;
        private double m_min;
        private Bands m_selectedBandType;
        private SignalType m_selectedSignalType;
        private TestType m_selectedTestType;
        private Boolean m_testIsRunning;
        private Boolean m_testOnSelectionEnabled;
        /// <summary>
        /// Seconds per test step, multiplied by 1000 before waiting, so the default 2 gives a 2000
        /// ms wait.
        /// </summary>
        private double m_timeToWait;
        private Boolean m_toneGeneratorEnabled;

        #endregion

        #region Properties

        public double Level
        {
            get { return m_level; }

            set
            {
                // Changes smaller than 0.01 are ignored, so going from -60 to -59.995 neither
                // notifies nor resends the gain.
                if (Math.Abs(m_level - value) < 0.01)
                    return;

                m_level = value;

                NotifyOfPropertyChange("Level");

                // The new gain goes to all amplifiers straight away, even while the generator is
                // off.
                updateLevelForAmplifiers();
            }
        }

        public double Max
        {
            get { return m_max; }

            set
            {
                if (Math.Abs(m_max - value) < 0.01)
                    return;

                m_max = value;

                NotifyOfPropertyChange("Max");
            }
        }

        public double Min
        {
            get { return m_min; }

            set
            {
                if (Math.Abs(m_min - value) < 0.01)
                    return;

                m_min = value;

                NotifyOfPropertyChange("Min");
            }
        }

        public Bands SelectedBandType
        {
            get { return m_selectedBandType; }

            set
            {
                if (m_selectedBandType == value)
                    return;

                m_selectedBandType = value;

                NotifyOfPropertyChange("SelectedBandType");
            }
        }

        public SignalType SelectedSignalType
        {
            get { return m_selectedSignalType; }

            set
            {
                if (m_selectedSignalType == value)
                    return;

                m_selectedSignalType = value;

                NotifyOfPropertyChange("SelectedSignalType");
            }
        }

        public TestType SelectedTestType
        {
            get { return m_selectedTestType; }

            set
            {
                if (m_selectedTestType == value)
                    return;

                m_selectedTestType = value;

                NotifyOfPropertyChange("SelectedTestType");
            }
        }

        public Boolean TestIsRunning
        {
            get { return m_testIsRunning; }

            set
            {
                if (m_testIsRunning == value)
                    return;

                m_testIsRunning = value;

                NotifyOfPropertyChange("TestIsRunning");
            }
        }

        public Boolean TestOnSelectionEnabled
        {
            get { return m_testOnSelectionEnabled; }

            set
            {
                if (m_testOnSelectionEnabled == value)
                    return;

                m_testOnSelectionEnabled = value;

                NotifyOfPropertyChange(() => TestOnSelectionEnabled);
            }
        }

        public double TimeToWait
        {
            get { return m_timeToWait; }

            set
            {
                // Uses exact equality, unlike the 0.01 tolerance on Level, Min and Max.
                if (m_timeToWait.Equals(value))
                    return;

                m_timeToWait = value;

                NotifyOfPropertyChange(() => TimeToWait);
            }
        }

        public Boolean ToneGeneratorEnabled
        {
            get { return m_toneGeneratorEnabled; }

            set
            {
                if (m_toneGeneratorEnabled == value)
                    return;

                // The field and the notification change only after onGeneratorToggling has run its
                // prompts and enabled or disabled the amplifiers. Any Level change made inside
                // those prompts therefore happens before the toggle is recorded.
                if (onGeneratorToggling(value))
                {
                    m_toneGeneratorEnabled = value;

                    NotifyOfPropertyChange("ToneGeneratorEnabled");
                }
            }
        }

        #endregion

        #region Constructors

        public TestSys(BaseWorkspaceState parent) : base(parent)
        {
            // Min and Max go through their setters and notify. m_level and m_timeToWait are set
            // directly, so construction pushes no gain to any amplifier.
            Min = -60;
            Max = 12;
            m_level = -60;
            m_timeToWait = 2;

            // Derives SelectedBandType from the current SelectedSignalType.
            manageSubSelections();

            m_sleepManager = new AutoResetEvent(false);

            // Global subscriptions. Three of the handlers unconditionally disable the generator,
            // so amplifiers are not left producing a signal when the app exits, the shell
            // deactivates or the audio system resets.
            IoC.Get<IHostApplication>().Exit += App_Exit;
            IoC.Get<IShell>().AttemptingDeactivation += TestSys_AttemptingDeactivation;
            IoC.Get<IAudioPluginHost>().AudioSystem.Resetting += AudioSystem_Resetting;
            IoC.Get<IProvideSystemMode>().SystemModeChanged += TestSys_SystemModeChanged;
        }

        #endregion

        #region Event Handlers

        private void App_Exit(Object sender, ShutdownEventArgs e)
        {
            disableSignalGeneratorForAmplifiers();
        }

        private void AudioSystem_Resetting(Object sender, EventArgs e)
        {
            disableSignalGeneratorForAmplifiers();
        }

        private void TestSys_AttemptingDeactivation(Object sender, DeactivationEventArgs e)
        {
            disableSignalGeneratorForAmplifiers();
        }

        private void TestSys_SystemModeChanged(Object sender, EventArgsWrapper<SystemMode> e)
        {
            // Only a switch to Online is handled. If the view is active, the amplifiers are
            // brought back in line with the toggle; otherwise the generator is forced off.
            if (e.Value != SystemMode.Online)
                return;

            if (IsActive)
            {
                if (ToneGeneratorEnabled)
                    enableSignalGeneratorForAmplifiers();
                else
                    disableSignalGeneratorForAmplifiers();
            }
            else
                disableSignalGeneratorForAmplifiers();
        }

        #endregion

        #region Methods

        private static Boolean checkIsAssigned(Object item)
        {
            // Items that are not speakers always pass. A speaker passes only if it is assigned.
            if (item is ISpeaker speaker)
                if (!speaker.IsAssigned)
                    return false;

            return true;
        }

        private void disableSignalGeneratorForAmplifiers()
        {
            // The entity query is materialised first, so the loop works on a fixed snapshot.
            var entities = getEntities().ToList();

            foreach (var amplifier in entities)
            {
                // Each amplifier gets its own try, so one failure is logged and the rest are still
                // stopped.
                try
                {
                    amplifier.DisableSignalGenerator();
                }
                catch (Exception ex)
                {
                    ex.LogAsError($"Can't stop generator on {amplifier}");
                }
            }
        }

        private void enableSignalGeneratorForAmplifiers()
        {
            var entities = getEntities().ToList();

            foreach (var amplifier in entities)
            {
                // There is no try here, so an exception stops the loop and reaches the caller. The
                // gain is applied after enabling, using the current m_level.
                amplifier.EnableSignalGenerator();
                amplifier.SetSignalGain(m_level);
            }
        }

        private IEnumerable<ISupportTuneSystemTest> getEntities()
        {
            // The query is lazy, so every enumeration asks the workspace again for its current
            // entities.
            return Parent.CurrentWorkspace.GetAllEntities().OfType<ISupportTuneSystemTest>();
        }

        private void manageSubSelections()
        {
            switch (SelectedSignalType)
            {
                case SignalType.PinkNoise:
                {
                    // Picks the first Bands value whose lower-case name starts with "pink". First
                    // throws InvalidOperationException if no name matches. The sine and warble
                    // cases work the same way.
                    SelectedBandType = Enum.GetValues(typeof(Bands)).Cast<Bands>().First(w => w.ToString().ToLower().StartsWith("pink"));
                    break;
                }

                case SignalType.Sine:
                {
                    SelectedBandType = Enum.GetValues(typeof(Bands)).Cast<Bands>().First(w => w.ToString().ToLower().StartsWith("sine"));   
                    break;
                }

                case SignalType.Warble:
                {
                    SelectedBandType = Enum.GetValues(typeof(Bands)).Cast<Bands>().First(w => w.ToString().ToLower().StartsWith("warble"));
                    break;
                }

                // Other signal types leave SelectedBandType as it is.
                default:
                    return;
            }
        }

        private void muteAll()
        {
            muteAll(getEntities());
        }

        private void muteAll(IEnumerable<ISupportTuneSystemTest> entities)
        {
            var muteComponents = entities.SelectMany(x => x.TuneSystemTestMutes);

            foreach (var muteComponentWrapper in muteComponents)
            {
                // Multi-channel mutes are set through BaseEditableState and single mutes through
                // EditableState. True is the muted state, matching the test loop, which sets false
                // to unmute and true to re-mute.
                if (muteComponentWrapper.Mute is IEditableMultiComponent<Boolean> multiMute)
                    multiMute.BaseEditableState = true;
                else
                    muteComponentWrapper.Mute.EditableState = true;
            }
        }

        /// <summary>
        /// Disabling just stops all generators. Enabling picks one of three prompts. If every mute
        /// is on and Level is above -30, it offers to drop to -60. If some mute is off and Level is
        /// above -30, it offers to drop to -60 and mute everything. If some mute is off and Level
        /// is at -30 or lower, it offers to mute everything. A No answer still enables the
        /// generator. For example, at Level -20 with one output unmuted, Yes sets -60, which pushes
        /// that gain, then mutes all and enables.
        /// </summary>
        private Boolean onGeneratorToggling(Boolean value)
        {
            Parent.ClearSelectedItems();

            if (!value)
            {
                disableSignalGeneratorForAmplifiers();

                return true;
            }

            // All returns true on an empty sequence, so with no test mutes the first branch is
            // taken.
            var allMutedOnEnableGenerator = getEntities()
                                            .SelectMany(x => x.TuneSystemTestMutes)
                                            .All(x => x.Mute.EditableState);

            if (allMutedOnEnableGenerator)
            {
                if (Level > -30)
                {
                    var title = LocalizationManager.GetResource<String>(TextKeysWorkspace.GeneratorLevelHigh);
                    var message = LocalizationManager.GetResource<String>(TextKeysWorkspace.GeneratorLevelHighMessage);

                    var result = showMessageBox(title, message);

                    if (result == MessageBoxResult.Yes)
                        Level = -60;
                }
            }
            else
            {
                if (Level > -30)
                {
                    var title = LocalizationManager.GetResource<String>(TextKeysWorkspace.EnablingGenerator);
                    var message = LocalizationManager.GetResource<String>(TextKeysWorkspace.EnablingGeneratorMessage);

                    var result = showMessageBox(title, message);

                    if (result == MessageBoxResult.Yes)
                    {
                        Level = -60;

                        muteAll();
                    }
                }
                else
                {
                    var title = LocalizationManager.GetResource<String>(TextKeysWorkspace.OutputsUnmuted);
                    var message = LocalizationManager.GetResource<String>(TextKeysWorkspace.OutputsUnmutedMessage);

                    var result = showMessageBox(title, message);

                    if (result == MessageBoxResult.Yes)
                        muteAll();
                }
            }

            // Blocks the calling thread for 100 ms between any level or mute changes and enabling
            // the generators.
            Thread.Sleep(100);
            enableSignalGeneratorForAmplifiers();

            return true;
        }

        private MessageBoxResult showMessageBox(String title, String message)
        {
            // YesNo warning box with Yes as the default and no owner window.
            return IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes, (object)null);
        }

        /// <summary>
        /// Passes forceStore to each mute wrapper's StoreComponentState.
        /// </summary>
        private void storeMutes(Boolean forceStore)
        {
            var entities = getEntities();
            var muteComponents = entities.SelectMany(x => x.TuneSystemTestMutes);

            foreach (var muteComponentWrapper in muteComponents)
                muteComponentWrapper.StoreComponentState(forceStore);
        }

        private void updateLevelForAmplifiers()
        {
            var entities = getEntities().ToList();

            foreach (var amplifier in entities)
                amplifier.SetSignalGain(m_level);
        }

        #endregion

        #region Overridden Methods

        protected override Boolean IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneTestSys;
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Snapshots every test mute on activation, so that ChangedFromStored in RevertMutes
            // compares against the state at entry.
            storeMutes(true);
        }

        protected override void OnDeactivate(Boolean close)
        {
            base.OnDeactivate(close);

            // TestIsRunning is cleared before RevertMutes, which returns early while it is true.
            // Setting ToneGeneratorEnabled to false runs onGeneratorToggling(false), which
            // disables the amplifiers.
            TestIsRunning = false;
            TestOnSelectionEnabled = false;
            ToneGeneratorEnabled = false;

            RevertMutes();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the mute walk on a task so the waits don't block the caller. Each mute is unmuted
        /// for TimeToWait seconds and then muted again. With TimeToWait 2 and three mutes, a run
        /// takes about 2 s of initial wait plus 6 s.
        /// </summary>
        public void ExecuteSystemTest(IEnumerable<ISupportTuneSystemTest> entities)
        {
            if (TestIsRunning)
                return;

            Task.Factory.StartNew(() =>
            {
                if (TestIsRunning)
                    return;

                try
                {
                    TestIsRunning = true;

                    var sysTestEntities = entities.ToList();

                    // Mutes every test mute in the workspace, not only those of the entities
                    // passed in, so each step is heard alone.
                    muteAll();
                    
                    // Initial wait before test
                    m_sleepManager.WaitOne(TimeSpan.FromMilliseconds(TimeToWait * 1000));

                    // The selection is captured before it is cleared, so the
                    // TestOnSelectionEnabled filter can still compare against what the user had
                    // selected.
                    var currentSelection = Parent.SelectedItems.ToList();
                    Parent.ClearSelectedItems();

                    foreach (var entity in sysTestEntities)
                    {
                        // Mutes within an entity are visited in DisplayIndex order; entities keep
                        // the order they were passed in.
                        foreach (var muteComponentWrapper in entity.TuneSystemTestMutes.OrderBy(x => x.DisplayIndex))
                        {
                            // Checked before each step so a cancel from TestClick ends the run.
                            if (!TestIsRunning)
                                return;

                            // With selection testing on, mutes whose ItemToSelect was not selected
                            // before the run are skipped.
                            if (TestOnSelectionEnabled && !currentSelection.Any(x => x == muteComponentWrapper.ItemToSelect))
                                continue;

                            muteComponentWrapper.Mute.EditableState = false;

                            m_sleepManager.WaitOne(TimeSpan.FromMilliseconds(TimeToWait * 1000));

                            // Checked again after the wait, because TestClick's Set can end the
                            // wait early.
                            if (!TestIsRunning)
                                return;

                            muteComponentWrapper.Mute.EditableState = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.LogAsError("Exception while running test system");
                }
                finally
                {
                    // Runs after a normal finish, a cancel or an exception, so a new test can
                    // start.
                    TestIsRunning = false;
                    TestOnSelectionEnabled = false;
                }
            });
        }

        public void OnMainSelectedChanged()
        {
            manageSubSelections();
        }

        public void RevertMutes()
        {
            // Does nothing while a test is running. Otherwise it prompts only when at least one
            // mute differs from its stored state.
            if (TestIsRunning)
                return;

            var muteComponents = getEntities()
                                .SelectMany(x => x.TuneSystemTestMutes)
                                .ToList();

            if (!muteComponents.Any(x => x.ChangedFromStored()))
                return;

            var title = LocalizationManager.GetResource<String>(TextKeysWorkspace.RevertMuteState);
            var message = LocalizationManager.GetResource<String>(TextKeysWorkspace.RevertMuteStateMessage);

            var answer = showMessageBox(title, message);

            if (answer == MessageBoxResult.Yes)
            {
                // The generator is switched off before the stored mute states are restored.
                ToneGeneratorEnabled = false;

                foreach (var muteComponentWrapper in muteComponents)
                    muteComponentWrapper.RestoreComponentState(true);
            }
        }

        public void TestClick()
        {
            // Starts a test when none is running, otherwise cancels the running one.
            if (!TestIsRunning)
            {
                var workspaceView = Parent.CurrentWorkspace.GetView() as Views.Workspace;
                if (workspaceView is null)
                    return;

                IEnumerable items = null;

                // Caliburn's Execute.OnUIThread runs synchronously, so items is filled before it
                // is read below. The items come in the designer box's sorted order, keeping
                // non-speakers and assigned speakers only.
                Execute.OnUIThread(() =>
                {
                    items = workspaceView.designerBoxEntitiesRight.GetSortedItems()
                                            .Select(x => x.Content)
                                            .Where(checkIsAssigned)
                                            .ToList();
                });

                var filtered = items.OfType<ISupportTuneSystemTest>();
                // While the generator is on, only entities that support the signal generator are
                // tested.
                if (ToneGeneratorEnabled)
                    filtered = filtered.Where(x => x.SupportSignalGenerator);

                ExecuteSystemTest(filtered);
            }
            else
            {
                // Clearing the flag and signalling the event wakes the waiting task at once, so it
                // sees the cancel without waiting out TimeToWait.
                TestIsRunning = false;
                m_sleepManager.Set();
            }
        }

        #endregion
    }
}
