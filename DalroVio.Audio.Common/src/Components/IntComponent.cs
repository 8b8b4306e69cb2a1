/*
 * Holds an int value as a command-backed component. The shorter constructor forwards to the full
 * one with a null sync condition. The full one hands the container, state details, callback,
 * condition and name to the base.
 */
using System;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// Plain int component, always auto-added.
    /// </summary>
    public class IntComponent : StandardComponentWithCommandBase<int>
    {
        /// <summary>
        /// Uses no sync condition; the name has to be given.
        /// </summary>
        public IntComponent(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setValueCallback, string name)
            : this(container, stateDetails, setValueCallback, null, name) { }

        /// <summary>
        /// The callback and condition go to the base unchanged. Unlike Enable or DampingFactor,
        /// there is no default name, so every caller must choose one.
        /// </summary>
        public IntComponent(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd: true)
        { }
    }
}
