using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    /// <summary>
    /// This component represents a Filter Slope.
    /// </summary>
    public class SlopeUInt : StandardComponentWithCommandBase<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlopeUInt"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setSlopeCallback">The state communication callback.</param>
        public SlopeUInt(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setSlopeCallback) : this(container, stateDetails, setSlopeCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlopeUInt"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setSlopeCallback">The state communication callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        public SlopeUInt(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, nameof(Slope))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlopeUInt"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setSlopeCallback">The state communication callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">Name of the component.</param>
        public SlopeUInt(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
