/*
 * Extends a speaker configuration with internal-routing state: a modified flag pushed down to its
 * ways, a dynamic cut-off flag with change notification, and preset data. When ways are added or
 * removed it rewires their PropertyChanged handlers and recomputes each way's temporary join role
 * from its position. A State change on any way is copied to every way, and a guard flag stops the
 * resulting notifications from recursing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels
{
    public class InternalSpeakerConfiguration : SpeakerConfiguration
    {
        /// <summary>
        /// True only while wayConfiguration_PropertyChanged is copying a State value to all ways.
        /// </summary>
        private bool m_isSynchingWayStates;
        /// <summary>
        /// Cast and copied into a new list on every read, so a loop over it works on a snapshot.
        /// </summary>
        public new IReadOnlyList<InternalWayConfiguration> Ways
        {
            get { return base.Ways.Cast<InternalWayConfiguration>().ToList(); }
        }

        public bool IsModified
        {
            get; private set;
        }
        public GreyBoxPresetInputs GreyBoxPresetInputs { get; set; }

        private bool m_canSupportDynamicCutOff;
        /// <summary>
        /// Whether this speaker can take a dynamic cut-off: set by the internal-routing screen from
        /// the speaker type and the device's preset layout.
        /// </summary>
        public bool CanSupportDynamicCutOff
        {
            get { return m_canSupportDynamicCutOff; }
            set
            {
                if (m_canSupportDynamicCutOff == value) return;
                m_canSupportDynamicCutOff = value;
                OnPropertyChanged(nameof(CanSupportDynamicCutOff));
            }
        }
        public GreyBox Greybox { get; set; }

        public InternalSpeakerConfiguration(int index)
            : base(index)
        {
        }

        public InternalSpeakerConfiguration(SpeakerConfiguration spkInfo)
            : base(spkInfo)
        {
        }

        private void wayConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "State") return;

            // Synch all way state if one change its state
            if (m_isSynchingWayStates) return;
            // Setting each way's State below raises this handler again for that way; the flag
            // makes those nested calls return at once, and the finally block clears it even when a
            // setter throws.
            try
            {
                m_isSynchingWayStates = true;
                if (!(sender is WayConfiguration senderWayConfiguration))
                    return;

                foreach (var way in Ways)
                    way.State = senderWayConfiguration.State;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            finally
            {
                m_isSynchingWayStates = false;
            }
        }

        protected override void OnWaysAdded(IEnumerable<WayConfiguration> way)
        {
            base.OnWaysAdded(way);
            foreach (var item in way)
            {
                // The cast throws InvalidCastException if an added way does not derive from
                // DisposablePropertyChangedBase.
                var disposablePropertyChanged = (DisposablePropertyChangedBase)item;
                // Removing before adding keeps a way that is added a second time from being
                // subscribed twice.
                disposablePropertyChanged.PropertyChanged -= wayConfiguration_PropertyChanged;
                disposablePropertyChanged.PropertyChanged += wayConfiguration_PropertyChanged;
            }

            EvaluateWaysRoles();
        }

        protected override void OnWaysRemoved(IEnumerable<WayConfiguration> way)
        {
            base.OnWaysRemoved(way);

            foreach (var item in way)
                item.PropertyChanged -= wayConfiguration_PropertyChanged;

            EvaluateWaysRoles();
        }

        /// <summary>
        /// Roles come from position alone: a lone way becomes BridgeMaster; otherwise the first is
        /// IndependentFirst, the last IndipendentLast and the rest Generic. Three ways give
        /// IndependentFirst, Generic, IndipendentLast; no ways leaves nothing to do.
        /// </summary>
        public void EvaluateWaysRoles()
        {
            var wList = Ways.ToList();
            var lastIndex = wList.Count - 1;
            for (var i = 0; i < wList.Count; i++)
            {
                var way = wList[i];
                if (i == 0 && i == lastIndex)
                {
                    way.MyTempRole = JoinDataRole.BridgeMaster; // SingleWay (treat as a master way)
                    continue;
                }
                if (i == 0)
                {
                    way.MyTempRole = JoinDataRole.IndependentFirst;
                    continue;
                }
                if (i == lastIndex)
                {
                    way.MyTempRole = JoinDataRole.IndipendentLast;
                    continue;
                }
                way.MyTempRole = JoinDataRole.Generic;
            }
        }

        /// <summary>
        /// Returns a clone of the stored way with this index, or a new InternalWayConfiguration
        /// when no way matches.
        /// </summary>
        public override WayConfiguration InitValidWay(int index)
        {
            var way = Ways.FirstOrDefault(x => x.Index == index);
            return way != null 
                ? way.Clone() 
                : new InternalWayConfiguration(index);
        }

        public void SetIsModified() { SetIsModified(true); }

        /// <summary>
        /// An unchanged value returns early without touching the ways; a new value is pushed to
        /// every way.
        /// </summary>
        public void SetIsModified(bool value)
        {
            if (IsModified == value) return;

            IsModified = value;
            foreach (var way in Ways.OfType<InternalWayConfiguration>())
                way.SetIsModified(value);
        }
    }
}
