/*
 * Holds a double-valued damping factor that can be edited and sent as a command. The shorter
 * constructors only fill in defaults and chain to the full one. The full one hands everything to
 * the command base and passes true as its final argument, the flag the Delay component names
 * autoAdd.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class DampingFactor : StandardComponentWithCommandBase<double>
    {
        #region Constructors

        /// <summary>
        /// Leaves the synchronize condition null, so no extra check is supplied.
        /// </summary>
        public DampingFactor(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDampingFactorCallback)
            : this(container, stateDetails, setDampingFactorCallback, null)
        { }

        public DampingFactor(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDampingFactorCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setDampingFactorCallback, conditionForSynchronizeOnEditableStateChanging, "DampingFactor")
        { }

        /// <summary>
        /// Any name given here replaces the default "DampingFactor".
        /// </summary>
        public DampingFactor(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setDampingFactorCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setDampingFactorCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

        #endregion
    }
}
