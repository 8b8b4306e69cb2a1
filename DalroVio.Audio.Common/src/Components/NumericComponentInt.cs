/*
 * Holds an integer state with the base's default equality and no snapshot conversion. The
 * constructors chain from fewest to most arguments. A missing condition becomes null, and a
 * missing name becomes "NumericComponentInt". The longest constructor passes true as the base's
 * last argument.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components;

public class NumericComponentInt : StandardComponentWithCommandBase<int>
{
    public NumericComponentInt(IComponentContainer container, StateDetails<int> stateDetails, InvokeCommandCallback<int> setDelayCallback) : this(container, stateDetails, setDelayCallback, default(Func<bool>))
    {
    }

    public NumericComponentInt(IComponentContainer container, StateDetails<int> stateDetails, InvokeCommandCallback<int> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, "NumericComponentInt")
    {
    }

    public NumericComponentInt(IComponentContainer container, StateDetails<int> stateDetails, InvokeCommandCallback<int> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
    {
    }
}
