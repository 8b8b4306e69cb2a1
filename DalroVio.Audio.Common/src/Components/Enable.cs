/*
 * Holds an on/off enable flag that can be edited and sent as a command. Its constructors only fill
 * in defaults (a null synchronize condition and the name "Enable") and chain to the full one,
 * which passes true as the final base argument.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class Enable : StandardComponentWithCommandBase<bool>
    {
        #region Constructors

        /// <summary>
        /// With no synchronize condition, null is passed along.
        /// </summary>
        public Enable(IComponentContainer container, IStateDetails<bool> stateDetails, InvokeCommandCallback<bool> setEnableCallback)
            : this(container, stateDetails, setEnableCallback, null)
        { }

        public Enable(IComponentContainer container, IStateDetails<bool> stateDetails, InvokeCommandCallback<bool> setEnableCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setEnableCallback, conditionForSynchronizeOnEditableStateChanging, "Enable")
        { }

        /// <summary>
        /// All arguments go to the base unchanged, with true as the last one.
        /// </summary>
        public Enable(IComponentContainer container, IStateDetails<bool> stateDetails, InvokeCommandCallback<bool> setEnableCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setEnableCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

        #endregion
    }
}
