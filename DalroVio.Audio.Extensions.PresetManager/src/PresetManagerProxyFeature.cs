/*
 * Gives a preset manager feature control of one Macro over the attached target, and reports which
 * macro step is running. OnAttached creates the Macro and subscribes to its Failed and
 * PropertyChanged events, and OnDetached reverses this. The failure handler chooses whether to
 * auto-retry from the factory setting, the target's link state and a retry budget. The
 * property-change handler keeps CurrentActionDescription in step with the macro. While the macro's
 * overall state is Succeeded on a KAmplifier, it queues commands that reload the preset list and,
 * where supported, the lock status.
 */
#region Directives

using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Common.Commands.KFRONT;
using Common = DalroVio.Audio.Common;
using DalroVio.Macroing;
using DalroVio.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;

#endregion

namespace DalroVio.Audio.Extensions.PresetManager
{
    public class PresetManagerProxyFeature : Feature, INotifyPropertyChanged, ISupportMVVM,IDoNotDisplayOnFlexa
    {
        #region Private Constant Static Fields

        /// <summary>
        /// Retry budget per action for actions that do not manage their own retries; it is
        /// multiplied by the number of actions in the macro.
        /// </summary>
        private const int MAX_RETRIES = 10;

        /// <summary>
        /// Passed as the last argument of both InvokeCommand calls in OnMacroPropertyChanged.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Delay handed to InvokeCommand for the preset list and lock status requests.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(100);

        #endregion

        #region Private Fields

        private string m_LastImportListSource;

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        public Macro Macro
        {
            get;
            private set;
        }

        /// <summary>
        /// PropertyChanged is raised only when the new value differs, using ordinal string
        /// comparison.
        /// </summary>
        public string LastImportListSource
        {
            get
            {
                return m_LastImportListSource;
            }
            set
            {
                if (string.Equals(m_LastImportListSource, value)) return;
                m_LastImportListSource = value;

                OnPropertyChanged("LastImportListSource");
            }
        }

        private string m_currentActionDescription;
        public string CurrentActionDescription
        {
            get
            {
                return m_currentActionDescription;
            }
            set
            {
                if (string.Equals(m_currentActionDescription, value)) return;
                m_currentActionDescription = value;
                OnPropertyChanged("CurrentActionDescription");
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Hides the base Factory with a typed view; the cast throws if the base holds any other
        /// factory type.
        /// </summary>
        public new PresetManagerFeatureFactory Factory
        {
            get
            {
                return (PresetManagerFeatureFactory)base.Factory;
            }
        }

        #endregion

        #region Constructors

        internal PresetManagerProxyFeature(PresetManagerFeatureFactory factory)
            : base(factory)
        {
        }

        #endregion

        #region Protected Methods

        protected override void OnAttached()
        {
            // The Macro is built over the current Target, so it only exists once the feature is
            // attached; both handlers below depend on it.
            Macro = new Macro(Target);
            Macro.Failed += OnMacroFailed;
            Macro.PropertyChanged += OnMacroPropertyChanged;
        }



        protected override void OnDetached()
        {
            // Depends on OnAttached having created Macro.
            Macro.Failed -= OnMacroFailed;
            Macro.PropertyChanged -= OnMacroPropertyChanged;

            // Clear runs after the handlers are removed, so anything Clear raises no longer
            // reaches this feature.
            Macro.Clear();
        }

        #endregion

        #region Private Methods

        private void OnMacroFailed(object sender, DalroVio.Macroing.MacroFailedEventArgs e)
        {
            // Auto-retry is considered only when the factory enables it and the target is a
            // RemoteableEntity with an active link.
            if(Factory.AutoRetryOnFailure && Target is RemoteableEntity entity && entity.IsLinkActive)
            {
                // An action that manages its own retries is retried while its RetriesCount is
                // below its MaxRetries. Otherwise the event's Retries count is checked against the
                // shared budget: with 3 actions it retries while e.Retries is below 30.
                // RetriesCount is incremented in both cases.
                if (e.Action.ManageRetries ? e.Action.RetriesCount < e.Action.MaxRetries : e.Retries < MAX_RETRIES * Macro.Actions.Count)
                {
                    e.Action.RetriesCount++;
                    e.AutoRetry = true;
                }
            }

            // An index above zero names that step. Otherwise the first action's description is
            // used, or an empty string when the macro has no actions.
            if (Macro.CurrentActionIndex > 0)
                CurrentActionDescription = Macro.Actions[Macro.CurrentActionIndex].Description;
            else
                CurrentActionDescription = Macro.Actions.Count > 0 ? Macro.Actions[0].Description : "";

            // The failure is marked handled whether or not a retry was requested.
            e.Handled = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            var @eventHandler = PropertyChanged;
            if (@eventHandler != null)
                @eventHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnMacroPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CurrentActionIndex"))
            {
                // Unlike the failure handler, index zero shows an empty description here.
                CurrentActionDescription = Macro.CurrentActionIndex > 0 ? Macro.Actions[Macro.CurrentActionIndex].Description :"";
            }

            // The reload below runs on every property change that arrives while the overall state
            // is Succeeded, not only on the change into that state.
            if (Macro.OverallState != MacroState.Succeeded)
                return;

            var amplifier = Target as KAmplifier;
            if (amplifier == null)
                return;

            //Force Backend to load Preset list.
            amplifier.InvokeCommand(new GetPresetList(MemoryTypeEnum.STANDARD), m_InvokeDelay, RESET_DEADLINE);

            // Lock status is requested only for amplifiers that support preset slot locking.
            if (amplifier.SupportsPresetSlotLocking)
            {
                //Force Backend to load Lock Status.
                amplifier.InvokeCommand(new GetLockStatus(), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        public IViewModel GetViewModel()
        {
            // Each call returns a new view model wrapping this feature.
            return new PresetManagerProxyFeatureViewModel(this);
        }
        #endregion
    }
}
