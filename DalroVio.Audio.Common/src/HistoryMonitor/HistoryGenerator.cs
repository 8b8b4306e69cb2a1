/*
 * Records the history of one remote component of a numeric struct type, converting each valid
 * remote state to double. When the component is missing or its remote state is invalid, it records
 * NaN instead. The constructor overloads fill in defaults: a window of 600 samples, a small change
 * of 0.01, the unit from the component's state details, and in the shortest forms limits from its
 * ranged state details. Its static helpers also serve other generators that read step and unit
 * from a component.
 */
using System;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class HistoryGenerator<T> : BaseHistoryGenerator where T : struct , IComparable , IFormattable , IConvertible , IComparable<T>, IEquatable<T>
    {
        private readonly IRemoteComponent<T> m_remoteComponent;

        public IRemoteComponent<T> RemoteComponent
        {
            get { return m_remoteComponent; }
        }

        public HistoryGenerator(IRemoteComponent<T> component) : this(component, 600) { }
        /// <summary>
        /// Limits come from the component's range, so its state details must be
        /// RangedStateDetails&lt;T&gt; or the cast throws.
        /// </summary>
        public HistoryGenerator(IRemoteComponent<T> component, int historySize) : this(component, Convert.ToDouble(((RangedStateDetails<T>)component.StateDetails).Minimum), Convert.ToDouble(((RangedStateDetails<T>)component.StateDetails).Maximum), ExtractSmallChange(component), historySize) { }
        public HistoryGenerator(IRemoteComponent<T> component, double min, double max) : this(component, min, max, 0.01, 600) { }
        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange) : this(component, min, max, smallChange, 600) { }
        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange, int historySize) : this(component, min, max, smallChange, ExtractUnitMeasure(component), historySize) { }
        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange, UnitMeasure unitMeasure) : this(component, min, max, smallChange, unitMeasure, 600) { }
        public HistoryGenerator(IRemoteComponent<T> component, double min, double max, double smallChange, UnitMeasure unitMeasure, int historySize)
            : base(historySize, min, max, smallChange, unitMeasure)
        {
            m_remoteComponent = component;

            UniqueId = m_remoteComponent.GetGlobalUniqueId();
        }

        public static double ExtractSmallChange(IComponent component)
        {
            if (component == null)
                return 0.01;

            var stateDetails = component.StateDetails;
            if (stateDetails == null)
                return 0.01;

            // A coercer that is not a ChangeableValueCoercer of this same T counts as missing, so
            // the fallback of 0.01 is used, as it is for a null component or null state details.
            var coercer = stateDetails.Coercer as ChangeableValueCoercer<T>;
            if (coercer == null)
                return 0.01;

            return Convert.ToDouble(coercer.SmallChange);
        }

        public static UnitMeasure ExtractUnitMeasure(IComponent component)
        {
            if (component == null)
                return UnitMeasure.None;

            var stateDetails = component.StateDetails as IMeasurableStateDetails;
            // State details that do not carry a unit measure give UnitMeasure.None.
            return stateDetails != null ? stateDetails.UnitMeasure : UnitMeasure.None;
        }

        protected override double GetTickValue()
        {
            return RemoteComponent == null || !RemoteComponent.IsRemoteStateValid ? double.NaN : Convert.ToDouble(RemoteComponent.RemoteState);
        }
    }
}
