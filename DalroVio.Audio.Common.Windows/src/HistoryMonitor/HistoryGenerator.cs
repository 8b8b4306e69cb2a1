/*
 * Samples one IRemoteComponent<T> and converts its state to double. The constructor chain fills in
 * defaults: a 600-sample window, a 0.01 small change, the unit from the component, and a range
 * read from its RangedStateDetails. The id is the component's global unique id. The static helpers
 * are shared with other generators.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;
using System;



namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public class HistoryGenerator<T> : BaseHistoryGenerator where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>
    {
        private readonly IRemoteComponent<T> m_remoteComponent;

        /// <summary>
        /// The range comes from casting the state details to RangedStateDetails&lt;T&gt;, which
        /// throws for components without ranged details.
        /// </summary>
        public HistoryGenerator(IRemoteComponent<T> component, int historySize)
            : this(component, Convert.ToDouble(((RangedStateDetails<T>)component.StateDetails).Minimum),
                 Convert.ToDouble(((RangedStateDetails<T>)component.StateDetails).Maximum),
                 ExtractSmallChange(component),
                 historySize) { }

        /// <summary>
        /// The default window is 600 samples.
        /// </summary>
        public HistoryGenerator(IRemoteComponent<T> component)
            : this(component, 600) { }

        /// <summary>
        /// Without explicit values, the small change is 0.01 and the window is 600 samples.
        /// </summary>
        public HistoryGenerator(IRemoteComponent<T> component, double min, double max)
            : this(component, min, max, 0.01, 600) { }

        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange)
            : this(component, min, max, smallChange, 600) { }

        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange, int historySize)
            : this(component, min, max, smallChange, ExtractUnitMeasure(component), historySize) { }

        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange, UnitMeasure unitMeasure)
            : this(component, min, max, smallChange, unitMeasure, 600) { }

        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange, UnitMeasure unitMeasure, int historySize)
            : base(historySize, min, max, smallChange, unitMeasure)
        {
            m_remoteComponent = component;

            UniqueId = m_remoteComponent.GetGlobalUniqueId();
        }

        public static double ExtractSmallChange(IComponent component)
        {
            if(component == null)
            {
                return 0.01;
            }

            var details = component.StateDetails;

            if(details == null)
            {
                return 0.01;
            }

            // Only a coercer of this class's own T is recognised, so
            // HistoryGenerator<double>.ExtractSmallChange matches only
            // ChangeableValueCoercer<double>.
            if(!(details.Coercer is ChangeableValueCoercer<T> coercer))
            {
                return 0.01;
            }

            return Convert.ToDouble(coercer.SmallChange);
        }

        public static UnitMeasure ExtractUnitMeasure(IComponent component)
        {
            if(component == null)
            {
                return UnitMeasure.None;
            }

            var details = component.StateDetails;

            // The pattern test also fails on null details, so there is no separate null check.
            if(!(details is IMeasurableStateDetails measurable))
            {
                return UnitMeasure.None;
            }

            return measurable.UnitMeasure;
        }

        public IRemoteComponent<T> RemoteComponent => m_remoteComponent;

        protected override double GetTickValue()
        {
            // An invalid or absent state becomes NaN, which the base class stores as a gap and
            // leaves out of min tracking.
            if(RemoteComponent == null || !RemoteComponent.IsRemoteStateValid)
            {
                return double.NaN;
            }

            return Convert.ToDouble(RemoteComponent.RemoteState);
        }
    }
}
