/*
 * Turns chart monitoring of one equalizer on and off depending on whether anything needs it.
 * Monitoring runs while at least one id is registered through RegisterMonitor, or while some
 * custom curve's LinkedEq equals the equalizer's UniqueId. The linked flag is recomputed when the
 * curve collection changes, when a curve raises a LinkedEq change, or when the equalizer's
 * UniqueId changes. Each recomputation that flips the flag, and each register or unregister, goes
 * through UpdateMonitoring. UpdateMonitoring starts or stops the chart point generator only when
 * its current state differs from what is needed. Handlers attached in the constructor are detached
 * again on dispose.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Numeric;
using DalroVio.Entities.Components.Collection;
using DalroVio.BaseImplementations;
using DalroVio.CurvesOperations.Interfaces;
using System.Numerics;
using DalroVio;
using DalroVio.Extensions;


namespace DalroVio.Audio.Common.Equalizers
{
    public class EqualizerMonitorManager : DisposableBase
    {
        #region Members

        private readonly Equalizer m_eq;
        private readonly EqualizerChartPointGenerator m_generator;
        /// <summary>
        /// Only the keys matter; the value is always true. Registering the same id twice keeps a
        /// single key, so one UnregisterMonitor call clears it.
        /// </summary>
        private readonly ThreadSafeDictionary<string, bool> m_monitorsRegister;

        #endregion

        #region Public Proeprties

        public CompositeFrequencyResponseGenerator ResponseGenerator { get { return m_generator.EqGenerator; } }

        public EqualizerChartPointGenerator ChartGenerator { get { return m_generator; } }

        public IProvideCustomCurves CustomCurvesProvider
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        public EqualizerMonitorManager(Equalizer eq)
        {
            m_monitorsRegister = new ThreadSafeDictionary<string, bool>();
            m_eq = eq;
            m_generator = new EqualizerChartPointGenerator();

            m_eq.PropertyChanged += eq_PropertyChanged;

            // Resolved from the Caliburn.Micro IoC container, so construction depends on a
            // provider being registered there.
            CustomCurvesProvider = IoC.Get<DalroVio.Audio.Common.Interfaces.IProvideCustomCurves>();

            // Curves already present need handlers now; curves added later get them in
            // CustomCurves_CollectionChanged.
            foreach (ICustomCurve curve in CustomCurvesProvider.CustomCurves)
            {
                curve.PropertyChanged += customCurve_PropertyChanged;
            }

            CustomCurvesProvider.CustomCurves.CollectionChanged += CustomCurves_CollectionChanged;

            // m_isLinkedToCurve starts false, so this call starts monitoring right away if an
            // existing curve already links to this equalizer.
            UpdateIsLinkedToCurve();
            
        }

        #endregion

        #region Events

        private void CustomCurves_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Either list can be null depending on the action; for example, an Add carries only
            // NewItems.
            if (e.OldItems != null)
            {
                foreach(ICustomCurve customCurve in e.OldItems.OfType<ICustomCurve>())
                {
                    customCurve.PropertyChanged -= customCurve_PropertyChanged;
                }
            }

            if(e.NewItems != null)
            {
                foreach (ICustomCurve customCurve in e.NewItems.OfType<ICustomCurve>())
                {
                    customCurve.PropertyChanged += customCurve_PropertyChanged;
                }
            }

            UpdateIsLinkedToCurve();
        }

        private void customCurve_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes on a curve cannot affect the link, so they are ignored.
            if(e.PropertyName == "LinkedEq")
            {
                UpdateIsLinkedToCurve();
            }
        }

        void eq_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UniqueId")
            {
                UpdateIsLinkedToCurve();
            }
        }

        #endregion

        /// <summary>
        /// Disposes the managed sources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Detaching from the collection first means no new curve gets a handler while the
            // existing ones are being unhooked.
            CustomCurvesProvider.CustomCurves.CollectionChanged -= CustomCurves_CollectionChanged;

            foreach (ICustomCurve curve in CustomCurvesProvider.CustomCurves)
            {
                curve.PropertyChanged -= customCurve_PropertyChanged;
            }

            m_eq.PropertyChanged -= eq_PropertyChanged;

            // The generator is left running only if something still needed it, so it is stopped
            // here before the base dispose.
            if (m_generator.IsMonitoring)
            {
                m_generator.StopMonitor();
            }

            base.DisposeManagedResources();
        }


        #region Methods

        public void RegisterMonitor(string monitorerId)
        {
            // Indexer assignment rather than Add, so a repeated registration simply overwrites the
            // key.
            m_monitorsRegister[monitorerId] = true;
            UpdateMonitoring();
        }

        public void UnregisterMonitor(string monitorerId)
        {
            m_monitorsRegister.Remove(monitorerId);
            UpdateMonitoring();
        }

        public void UpdateIsLinkedToCurve()
        {
            var isLinkedToCurve = CustomCurvesProvider.CustomCurves.Any(x => x.LinkedEq == m_eq.UniqueId);

            // UpdateMonitoring runs only when the flag actually flips, so repeated events with no
            // change cost just the Any scan.
            if(isLinkedToCurve != m_isLinkedToCurve)
            {
                m_isLinkedToCurve = isLinkedToCurve;
                UpdateMonitoring();
            }

        }

        public void UpdateMonitoring()
        {
            // For example, with no registered ids and no linked curve the generator is stopped;
            // one RegisterMonitor call makes Count 1, and Monitor(m_eq) starts it.
            if (m_monitorsRegister.Count > 0 || m_isLinkedToCurve)
            {
                if (!m_generator.IsMonitoring)
                {
                    m_generator.Monitor(m_eq);
                }
            }
            else
            {
                if (m_generator.IsMonitoring)
                {
                    m_generator.StopMonitor();
                }
            }
        }

        /// <summary>
        /// Cached result of the last UpdateIsLinkedToCurve scan, read by UpdateMonitoring.
        /// </summary>
        private bool m_isLinkedToCurve;

        #endregion
    }
}
