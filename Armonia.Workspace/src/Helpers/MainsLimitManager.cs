/*
 * Keeps running averages of the mains voltage reported by audio-system entities with mains
 * control, split into single-phase and three-phase groups, and publishes them as change-notifying
 * properties. The shared instance follows the audio system's entity add and remove events and each
 * tracked entity's voltage and phase notifications. A dictionary holds each entity's last
 * contribution, so an update can subtract it before adding the new value. Each average is its
 * group total divided by its group count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Armonia.Workspace.Common;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM;

namespace Armonia.Workspace.Helpers
{
    public class MainsLimitManager : PropertyChangedBase
    {
        #region Private Properties

        /// <summary>
        /// Maps each tracked entity to the voltage it currently contributes to its group's total;
        /// an entity must be in here before updateMains can run for it.
        /// </summary>
        private readonly Dictionary<ISupportWorkspaceMainsControl, double> m_values;

        private double m_averageSinglePhase;
        private double m_averageTriPhase;
        private static MainsLimitManager m_istance;
        /// <summary>
        /// Per-group entity counts and voltage sums; an average is recomputed as sum divided by
        /// count whenever a contribution changes.
        /// </summary>
        private int m_singlePhaseCount;
        private double m_singlePhaseTotal;
        private int m_triPhaseCount;
        private double m_triPhaseTotal;

        #endregion

        #region Public Methods and Operators

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private MainsLimitManager()
        {
            this.m_values = new Dictionary<ISupportWorkspaceMainsControl, double>();

            // Subscribing before the initial scan means an entity added during the scan is still
            // picked up, and the duplicate check in handleEntity keeps it from being counted
            // twice.
            var audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            audioSystem.EntityAdded += this.AudioSystem_EntityAdded;
            audioSystem.EntityRemoved += this.AudioSystem_EntityRemoved;
            foreach (var entity in audioSystem.Entities.ToList().OfType<ISupportWorkspaceMainsControl>())
            {
                this.handleEntity(entity);
            }
        }

        #endregion

        #region Methods

        private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            this.unhandleEntity(e.Entity as ISupportWorkspaceMainsControl);
        }

        private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            this.handleEntity(e.Entity as ISupportWorkspaceMainsControl);
        }

        /// <summary>
        /// Runs before the phase changes, while RemoteState still holds the old phase, so the
        /// entity leaves its old group's count and its stored voltage is replaced by 0 in that
        /// group's total.
        /// </summary>
        private void MainsPhases_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName != "RemoteState")
            {
                return;
            }
            var entity = this.m_values.Keys.FirstOrDefault(x => x.MainsPhases == sender);
            if (entity == null)
            {
                return;
            }
            this.removePhaseCount(entity);
            this.updateMains(entity, 0);
        }

        /// <summary>
        /// Runs after the phase change, so the entity joins the new group's count, and because its
        /// stored value is now 0, updateMains adds its full voltage. Example: moving a 230 entity
        /// from single to tri subtracts 230 from the single total before the change and adds 230 to
        /// the tri total after it.
        /// </summary>
        private void MainsPhases_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "RemoteState")
            {
                return;
            }
            var entity = this.m_values.Keys.FirstOrDefault(x => x.MainsPhases == sender);
            if (entity == null)
            {
                return;
            }
            this.addPhaseCount(entity);
            this.updateMains(entity);
        }

        private void MainsVoltage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "RemoteState")
            {
                return;
            }
            // Failures while recomputing are logged as warnings instead of reaching whoever raised
            // the notification.
            try
            {
                var entity = this.m_values.Keys.FirstOrDefault(x => x.MainsVoltage == sender);
                if (entity == null)
                {
                    return;
                }
                this.updateMains(entity);
            }
            catch (Exception exception)
            {
                IoC.Get<ILogService>().WriteWarning("Exception in MainsLimitManager: \n{0}", exception.GetLogMessage());
            }
        }

        /// <summary>
        /// Phase values other than single or tri change neither count, matching updateMains, which
        /// ignores such entities.
        /// </summary>
        private void addPhaseCount(ISupportWorkspaceMainsControl entity)
        {
            if (entity.MainsPhases.RemoteState == (int)MainsPhases.Single)
            {
                this.m_singlePhaseCount++;
                return;
            }
            if (entity.MainsPhases.RemoteState != (int)MainsPhases.Tri)
            {
                return;
            }
            this.m_triPhaseCount++;
            return;
        }

        private void handleEntity(ISupportWorkspaceMainsControl entity)
        {
            if (entity == null || entity.MainsCurrentLimit == null)
            {
                return;
            }
            // The lock covers only the membership check and insert; a repeated call for the same
            // entity returns here, so its counts and handlers are not added twice.
            lock (this.m_values)
            {
                if (this.m_values.ContainsKey(entity))
                {
                    return;
                }
                this.m_values.Add(entity, 0);
            }
            // The entry starts at 0, so this first updateMains subtracts nothing and adds the
            // entity's full voltage.
            this.addPhaseCount(entity);
            this.updateMains(entity);

            entity.MainsVoltage.PropertyChanged += this.MainsVoltage_PropertyChanged;
            entity.MainsPhases.PropertyChanged += this.MainsPhases_PropertyChanged;
            entity.MainsPhases.PropertyChanging += this.MainsPhases_PropertyChanging;
        }

        private void removePhaseCount(ISupportWorkspaceMainsControl entity)
        {
            if (entity.MainsPhases.RemoteState == (int)MainsPhases.Single)
            {
                this.m_singlePhaseCount--;
                return;
            }
            if (entity.MainsPhases.RemoteState != (int)MainsPhases.Tri)
            {
                return;
            }
            this.m_triPhaseCount--;
            return;
        }

        /// <summary>
        /// Handlers are detached first. The count is then reduced and the contribution replaced by
        /// 0, so the average is recomputed without the entity. The dictionary entry is dropped last
        /// because updateMains reads it.
        /// </summary>
        private void unhandleEntity(ISupportWorkspaceMainsControl entity)
        {
            if (entity == null || entity.MainsCurrentLimit == null)
            {
                return;
            }
            entity.MainsVoltage.PropertyChanged -= this.MainsVoltage_PropertyChanged;
            entity.MainsPhases.PropertyChanged -= this.MainsPhases_PropertyChanged;
            entity.MainsPhases.PropertyChanging -= this.MainsPhases_PropertyChanging;

            this.removePhaseCount(entity);
            this.updateMains(entity, 0);
            lock (this.m_values)
            {
                this.m_values.Remove(entity);
            }
        }

        private void updateMains(ISupportWorkspaceMainsControl entity)
        {
            var oldValue = entity.MainsVoltage.RemoteState;
            this.updateMains(entity, oldValue);
        }

        /// <summary>
        /// Shifts the group total by the difference between the stored and new values, then
        /// recomputes that group's average. Example: two single-phase entities at 230 give a total
        /// of 460; one rising to 240 makes the total 470 and the average 235.
        /// </summary>
        private void updateMains(ISupportWorkspaceMainsControl entity, double newValue)
        {
            var oldValue = this.m_values[entity];
            if (entity.MainsPhases.RemoteState == (int)MainsPhases.Single)
            {
                this.m_singlePhaseTotal -= oldValue;
                this.m_singlePhaseTotal += newValue;

                this.AverageSinglePhase = this.m_singlePhaseTotal / this.m_singlePhaseCount;
            }
            else if (entity.MainsPhases.RemoteState == (int)MainsPhases.Tri)
            {
                this.m_triPhaseTotal -= oldValue;
                this.m_triPhaseTotal += newValue;
                
                this.AverageTriPhase = this.m_triPhaseTotal / this.m_triPhaseCount;
            }
            else
            {
                // An entity in neither group contributes nothing, and its stored value stays as it
                // was.
                return;
            }

            // Recording the new value lets the next call subtract exactly what was added here.
            this.m_values[entity] = newValue;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created on first access; construction resolves the audio plugin host through IoC, so the
        /// container must be ready before this is read.
        /// </summary>
        public static MainsLimitManager Istance
        {
            get
            {
                return m_istance ?? (m_istance = new MainsLimitManager());
            }
        }

        public double AverageSinglePhase
        {
            get
            {
                return this.m_averageSinglePhase;
            }

            private set
            {
                if (this.m_averageSinglePhase == value) return;
                this.m_averageSinglePhase = value;
                this.NotifyOfPropertyChange(() => this.AverageSinglePhase);
            }
        }

        public double AverageTriPhase
        {
            get
            {
                return this.m_averageTriPhase;
            }

            private set
            {
                if (this.m_averageTriPhase == value) return;
                this.m_averageTriPhase = value; 
                this.NotifyOfPropertyChange(() => this.AverageTriPhase);
            }
        }
        #endregion
    }
}
