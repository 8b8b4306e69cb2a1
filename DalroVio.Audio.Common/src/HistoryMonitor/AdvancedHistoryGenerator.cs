/*
 * Records the history of a value computed from two remote double components through a
 * caller-supplied expression, each tick passing the current remote states of A and B to it.
 */
using System;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class AdvancedHistoryGenerator : HistoryGenerator<double>
    {
        private readonly Func<double, double, double> m_calculateValue;
        private readonly IRemoteComponent<double> m_remoteComponentB;

        public IRemoteComponent<double> RemoteComponentB
        {
            get { return m_remoteComponentB; }
        }

        public AdvancedHistoryGenerator(IRemoteComponent<double> componentA, IRemoteComponent<double> componentB, Func<double, double, double> expression, double min, double max, UnitMeasure unitMeasure) 
            : base(componentA, min, max, 0.01, unitMeasure)
        {
            m_remoteComponentB = componentB;
            // B's path is appended to the id taken from A, so generators that share A but differ
            // in B get distinct ids.
            UniqueId += "-" + m_remoteComponentB.GetComponentPath();
            m_calculateValue = expression;
        }

        protected override double GetTickValue()
        {
            // Remote states are passed as read, with no validity check, unlike the
            // single-component generator.
            return m_calculateValue.Invoke(RemoteComponent.RemoteState, RemoteComponentB.RemoteState);
        }
    }
}
