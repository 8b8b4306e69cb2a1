/*
 * Holds an unsigned integer state and leaves all behaviour to the command base. The caller always
 * supplies the name. The longer constructor also takes a nullable condition and the base's last
 * argument, which defaults to true.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components;

public class NumericComponentUInt : StandardComponentWithCommandBase<uint>
{
    /// <summary>
    /// Calls the base's four-argument overload, so the condition and the last argument are whatever
    /// that overload sets.
    /// </summary>
    public NumericComponentUInt(IComponentContainer container, StateDetails<uint> stateDetails, InvokeCommandCallback<uint> setCommandCallback, string name) : base(container, stateDetails, setCommandCallback, name)
    {
    }

    public NumericComponentUInt(IComponentContainer container, StateDetails<uint> stateDetails, InvokeCommandCallback<uint> setCommandCallback, Func<bool>? conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true) : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd)
    {
    }
}
