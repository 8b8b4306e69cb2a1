/*
 * Holds a generic double setting with a tolerant equality test and a culture-independent text form
 * for Flexa snapshots. The text is seconds when the parent is a peak limiter.
 */
using System;
using System.Globalization;
using DalroVio.Mathematics;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class DoubleComponent : StandardComponentWithCommandBase<double>, IProvideStringConversionForFlexaSnapshot
    {
        public DoubleComponent(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback, string name)
            : this(container, stateDetails, setDelayCallback, null, name) { }

        public DoubleComponent(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd: true)
        { }

        /// <summary>
        /// Treats values as equal when they differ by no more than 0.00000011. For example, 1.0 and
        /// 1.0000001 differ by 1e-7 and count as equal, while 1.0 and 1.0000002 differ by 2e-7 and
        /// do not.
        /// </summary>
        protected override bool AreStateEquals(double state1, double state2)
        {
            if (Math.Abs(state1 - state2) > 0.00000011)
                return false;
            return true;
        }

        #region IProvideStringConversionForFlexaSnapshot

        /// <summary>
        /// An empty format falls back to up to ten decimals with no trailing zeros. The invariant
        /// culture keeps the decimal separator a dot.
        /// </summary>
        public string ToFlexaSnapshotString(string format = "")
        {
            if (format == string.Empty)
                format = "0.##########";

            // Under an IPeakLimiter parent, EditableState is taken as milliseconds and converted
            // to seconds before formatting.
            if (Parent is IPeakLimiter)
                return ConversionHelper.MillisecondsToSeconds(EditableState).ToString(format, CultureInfo.InvariantCulture);
            else
                return EditableState.ToString(format, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
