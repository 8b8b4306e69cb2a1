using System;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;

namespace Armonia.Workspace.ViewModels.RubberBand.Common
{
    /// <summary>
    /// One selected item's double component as a <see cref="RelativeDoubleViewModel"/> edits it: its value,
    /// its range and step (from the component's state details, or forced narrower), an absolute or relative
    /// write from a captured starting value and, when the item has them, its limit components.
    /// </summary>
    public class RelativeDoubleComponentWrapper
    {
        #region Private members

        private double? m_forcedMaximum;
        private double? m_forcedMinimum;
        private double m_startingValue;

        #endregion

        #region Properties

        public IEditableComponent<double> Component { get; }

        public IEditableComponent<bool> LimitsEnable { get; }

        public IEditableComponent<double> MaximumLimit { get; }

        public IEditableComponent<double> MinimumLimit { get; }

        public bool CanChangeMaximumLimit { get; }

        /// <summary>
        /// True when the item has the limit switch and both limit values.
        /// </summary>
        public bool HasMinMaxLimits => LimitsEnable != null && MaximumLimit != null && MinimumLimit != null;

        public virtual double Value => Component.EditableState;

        /// <summary>
        /// True when a range is known: forced, or given by the component's state details or coercer.
        /// </summary>
        public bool HasValidMaxMin => m_forcedMaximum.HasValue && m_forcedMinimum.HasValue || getRange(out _, out _);

        public virtual double Maximum
        {
            get
            {
                if (m_forcedMaximum.HasValue) return m_forcedMaximum.Value;
                return getRange(out _, out double maximum) ? maximum : double.MaxValue;
            }
        }

        public virtual double Minimum
        {
            get
            {
                if (m_forcedMinimum.HasValue) return m_forcedMinimum.Value;
                return getRange(out double minimum, out _) ? minimum : double.MinValue;
            }
        }

        public bool HasValidSmallChange => Component.StateDetails?.Coercer is ChangeableValueCoercer<double> coercer && coercer.SmallChange > 0;

        public virtual double SmallChange => Component.StateDetails?.Coercer is ChangeableValueCoercer<double> coercer ? coercer.SmallChange : 0;

        #endregion

        #region Init

        public RelativeDoubleComponentWrapper(IEditableComponent<double> component)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
        }

        public RelativeDoubleComponentWrapper(IEditableComponent<double> component, IEditableComponent<bool> limitsEnable,
            IEditableComponent<double> maximumLimit, IEditableComponent<double> minimumLimit, bool canChangeMaximumLimit)
            : this(component)
        {
            LimitsEnable = limitsEnable;
            MaximumLimit = maximumLimit;
            MinimumLimit = minimumLimit;
            CanChangeMaximumLimit = canChangeMaximumLimit;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Keeps the current value as the base the relative writes of <see cref="SetValue"/> add to.
        /// </summary>
        public void CaptureStartingValue()
        {
            m_startingValue = Value;
        }

        /// <summary>
        /// Writes <paramref name="value"/>, or the captured starting value plus <paramref name="value"/> when
        /// <paramref name="relative"/>, kept within <see cref="Minimum"/> and <see cref="Maximum"/>.
        /// </summary>
        public void SetValue(double value, bool relative)
        {
            var target = relative ? m_startingValue + value : value;
            if (HasValidMaxMin)
                target = Math.Min(Math.Max(target, Minimum), Maximum);
            UpdateComponentValue(target);
        }

        /// <summary>
        /// Narrows the range, e.g. to what every linked member accepts.
        /// </summary>
        public void ForceMaximum(double maximum)
        {
            m_forcedMaximum = maximum;
        }

        public void ForceMinimum(double minimum)
        {
            m_forcedMinimum = minimum;
        }

        #endregion

        #region Protected methods

        protected virtual void UpdateComponentValue(double value)
        {
            Component.EditableState = value;
        }

        #endregion

        #region Private methods

        private bool getRange(out double minimum, out double maximum)
        {
            var details = Component.StateDetails;
            if (details is IRangedStateDetails<double> ranged)
            {
                minimum = ranged.Minimum;
                maximum = ranged.Maximum;
                return true;
            }
            if (details?.Coercer is RangedValueCoercer<double> coercer)
            {
                minimum = coercer.Minimum;
                maximum = coercer.Maximum;
                return true;
            }
            minimum = double.MinValue;
            maximum = double.MaxValue;
            return false;
        }

        #endregion
    }
}
