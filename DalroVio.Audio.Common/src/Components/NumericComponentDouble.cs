/*
 * Holds a double-valued state by passing the container, state details, callback, optional
 * condition and name to the command base, with true as the base's last argument. The constructors
 * chain from fewest to most arguments. Two states compare equal when they differ by at most
 * 1.1E-07. The snapshot string is formatted with the invariant culture, and the value is passed
 * through ConversionHelper.MillisecondsToSeconds first when the parent is an IPeakLimiter.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Mathematics;
using System;
using System.Globalization;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components;

public class NumericComponentDouble : StandardComponentWithCommandBase<double>, IProvideStringConversionForFlexaSnapshot
{
    public NumericComponentDouble(IComponentContainer container, StateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback) : this(container, stateDetails, setDelayCallback, default(Func<bool>))
    {
    }

    public NumericComponentDouble(IComponentContainer container, StateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, "NumericComponentDouble")
    {
    }

    public NumericComponentDouble(IComponentContainer container, StateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
    {
    }

    protected override bool AreStateEquals(double state1, double state2)
    {
        // A difference of 1.1E-07 or less counts as equal, so 0.5 and 0.50000005 match. Because
        // the test is a negated greater-than, a NaN difference is not greater and also counts as
        // equal.
        return !(Math.Abs(state1 - state2) > 1.1E-07);
    }

    public string ToFlexaSnapshotString(string format = "")
    {
        // Only an empty string is replaced here. A null format skips this branch and reaches
        // double.ToString, which then uses general formatting.
        if (format == String.Empty)
        {
            // Allows up to ten decimals and drops trailing zeros, so 2.50 prints as "2.5" and 3.0
            // prints as "3".
            format = "0.##########";
        }

        if (Parent is IPeakLimiter)
        {
            // The invariant culture always writes '.' as the decimal separator, whatever the
            // machine's locale is.
            return ConversionHelper.MillisecondsToSeconds(EditableState).ToString(format, System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            return EditableState.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
