/*
 * Makes a signal source the value of a component that sends commands. Each constructor chains to
 * the next, filling in defaults, until the last one calls the base class.
 */
using System;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// Component whose value is the signal source chosen as priority.
    /// </summary>
    public class SourcePriority : StandardComponentWithCommandBase<ISignalSource>
    {
        #region Constructor

        /// <summary>
        /// Passes null as the condition for synchronizing when the editable state changes. The
        /// chain then supplies the default name as well.
        /// </summary>
        public SourcePriority(IComponentContainer container, IStateDetails<ISignalSource> stateDetails,
            InvokeCommandCallback<ISignalSource> setValueCallback) : this(container, stateDetails, setValueCallback, null)
        {
        }

        /// <summary>
        /// Default name "SourcePriority"; the block lowercases it to "sourcepriority" as its status
        /// key.
        /// </summary>
        public SourcePriority(IComponentContainer container, IStateDetails<ISignalSource> stateDetails, InvokeCommandCallback<ISignalSource> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(
            container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, "SourcePriority")
        {
        }

        /// <summary>
        /// This is the only constructor that calls the base. It passes on every argument unchanged
        /// and adds a fixed true as the final base parameter.
        /// </summary>
        public SourcePriority(IComponentContainer container, IStateDetails<ISignalSource> stateDetails, InvokeCommandCallback<ISignalSource> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }

        #endregion
    }
}
