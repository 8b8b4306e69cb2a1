using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    /// <summary>
    /// Represents a Taps Number component that will be used as a property on Filter components.
    /// </summary>
    public class TapsNumber : StandardComponentWithCommandBase<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TapsNumber" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setTapsNumberCallback">The set Taps Number Callback.</param>
        public TapsNumber(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setTapsNumberCallback) : this(container, stateDetails, setTapsNumberCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TapsNumber" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setTapsNumberCallback">The set Taps Number Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public TapsNumber(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setTapsNumberCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setTapsNumberCallback, conditionForSynchronizeOnEditableStateChanging, nameof(TapsNumber))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TapsNumber"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setTapsNumberCallback">The set Taps Number Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public TapsNumber(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setTapsNumberCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setTapsNumberCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
