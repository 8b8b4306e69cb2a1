/*
 * History generator whose sample is computed from the live states of two remote components through
 * a caller-supplied function. It reuses HistoryGenerator<double> for the first component, with a
 * fixed small change of 0.01 and the default 600-sample window.
 */
using DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public class AdvancedHistoryGenerator : HistoryGenerator<double>
    {
        private readonly Func<double, double, double> m_calculateValue;
        private readonly IRemoteComponent<double> m_remoteComponentB;

        public AdvancedHistoryGenerator(IRemoteComponent<double> componentA, IRemoteComponent<double> componentB, Func<double, double, double> expression, double min, double max, UnitMeasure unitMeasure)
            : base(componentA, min, max, 0.01, unitMeasure)
        {
            m_remoteComponentB = componentB;
            // The second component's path is appended to the first component's id, so two pairs
            // that share component A still get distinct ids.
            UniqueId = UniqueId + "-" + m_remoteComponentB.GetComponentPath();
            m_calculateValue = expression;
        }

        public IRemoteComponent<double> RemoteComponentB => m_remoteComponentB;

        /// <summary>
        /// The first argument is component A's state and the second is component B's.
        /// </summary>
        protected override double GetTickValue() => m_calculateValue(RemoteComponent.RemoteState, RemoteComponentB.RemoteState);
    }
}
