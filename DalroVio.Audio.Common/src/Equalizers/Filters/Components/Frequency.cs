using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    /// <summary>
    /// Represents a Frequency component
    /// </summary>
    public class Frequency : StandardComponentWithCommandBase<double>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Frequency" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setFrequencyCallback">The set Frequency Callback.</param>
        public Frequency(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setFrequencyCallback) : this(container, stateDetails, setFrequencyCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frequency" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setFrequencyCallback">The set Frequency Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public Frequency(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setFrequencyCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setFrequencyCallback, conditionForSynchronizeOnEditableStateChanging, nameof(Frequency))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frequency"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setFrequencyCallback">The set Frequency Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public Frequency(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setFrequencyCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setFrequencyCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
