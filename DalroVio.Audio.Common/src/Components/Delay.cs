/*
 * Holds a double-valued delay that can be edited and sent as a command. Each constructor chains
 * toward the five-argument one, which gives the base the callback, the optional synchronize
 * condition and the name, with autoAdd set to true.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class Delay : StandardComponentWithCommandBase<double>
    {
        #region Constructors

        /// <summary>
        /// Passes null for the synchronize condition.
        /// </summary>
        public Delay(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback)
            : this(container, stateDetails, setDelayCallback, null)
        { }

        /// <summary>
        /// Supplies "Delay" as the default name.
        /// </summary>
        public Delay(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, "Delay")
        { }

        public Delay(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd: true)
        { }

        #endregion
    }
}
