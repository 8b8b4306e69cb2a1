/*
 * Records a remote double-valued component's readings as a history series. Every constructor
 * forwards to HistoryGenerator<double>, and only the per-tick reading is changed. The two
 * constructors without explicit bounds use 0 as the minimum and take the maximum from the
 * component's ranged state details. A negative remote state becomes NaN for that tick instead of
 * going to the base reading.
 */
using DalroVio.Audio.Common.HistoryMonitor;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using System;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    public class MainsVoltageHistoryGenerator : HistoryGenerator<double>
    {
        /// <summary>
        /// The cast throws InvalidCastException when StateDetails is not
        /// RangedStateDetails&lt;double&gt;, so these bound-less constructors need a component that
        /// exposes a range.
        /// </summary>
        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component) : base(component, 0, Convert.ToDouble(((RangedStateDetails<double>)component.StateDetails).Maximum)) { }

        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component, int historySize) : base(component, 0, Convert.ToDouble(((RangedStateDetails<double>)component.StateDetails).Maximum), HistoryGenerator<double>.ExtractSmallChange(component), historySize) { }

        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component, double min, double max) : base(component, min, max) { }

        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component, double min, double max, double smallChange) : base(component, min, max, smallChange) { }

        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component, double min, double max, double smallChange, int historySize) : base(component, min, max, smallChange, historySize) { }

        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component, double min, double max, double smallChange, DalroVio.Globalization.UnitMeasure unitMeasure) : base(component, min, max, smallChange, unitMeasure) { }

        public MainsVoltageHistoryGenerator(IRemoteComponent<double> component, double min, double max, double smallChange, DalroVio.Globalization.UnitMeasure unitMeasure, int historySize) : base(component, min, max, smallChange, unitMeasure, historySize) { }

        protected override double GetTickValue()
        {
            // For example, a RemoteState of -1 yields NaN, while 0 or any positive state falls
            // through to the base value.
            if (base.RemoteComponent.RemoteState < 0)
            {
                return Double.NaN;
            }

            return base.GetTickValue();
        }
    }
}
