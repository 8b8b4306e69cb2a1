using System;
using DalroVio.Diagnostics;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// <seealso cref="Boolean"/> that represents an on/off component.
    /// </summary>
    public class OnOff : StandardComponentWithCommandBase<Boolean>
    {
        /// <summary>
        /// Initialized a new instance of the <see cref="OnOff"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="setOnOffCallback">The callback invoked every time a command needs to be sent.</param>
        public OnOff(IComponentContainer container, IStateDetails<Boolean> stateDetails, InvokeCommandCallback<Boolean> setOnOffCallback)
            : this(container, stateDetails, setOnOffCallback, null) { }

        /// <summary>
        /// Initialized a new instance of the <see cref="OnOff"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="setOnOffCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public OnOff(IComponentContainer container, IStateDetails<Boolean> stateDetails, InvokeCommandCallback<Boolean> setOnOffCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setOnOffCallback, conditionForSynchronizeOnEditableStateChanging, "OnOff") { }

        /// <summary>
        /// Initialized a new instance of the <see cref="OnOff"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer"/> containing the current component.</param>
        /// <param name="stateDetails">The current component's <see cref="IStateDetails{T}"/>.</param>
        /// <param name="setOnOffCallback">The callback invoked every time a command needs to be sent.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">A condition that may avoid the component's <see cref="Component{T}.CurrentValue"/> from being updated based on the current statuses.</param>
        /// <param name="name">The name of the current component. The name can be specified at this level because normally is <see cref="string.Empty"/> for base commands.</param>
        /// <remarks>The parameter <paramref name="conditionForSynchronizeOnEditableStateChanging"/> takes the form of a function that should return true if the component can update its firmware state, following and changes on the UI to its associated component (static loops), or false otherwise (in this case the component will "discard" any parameter coming from the UI).</remarks>
        public OnOff(IComponentContainer container, IStateDetails<Boolean> stateDetails, InvokeCommandCallback<Boolean> setOnOffCallback, Func<Boolean> conditionForSynchronizeOnEditableStateChanging, String name)
            : base(container, stateDetails, setOnOffCallback, conditionForSynchronizeOnEditableStateChanging, name) { }
    }
}
