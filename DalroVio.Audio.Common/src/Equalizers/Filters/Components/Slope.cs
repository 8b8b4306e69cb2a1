using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    /// <summary>
    /// Represents a Slope component
    /// </summary>
    public class Slope : StandardComponentWithCommandBase<double>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Slope" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setSlopeCallback">The set Slope Callback.</param>
        public Slope(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setSlopeCallback) : this(container, stateDetails, setSlopeCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slope" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setSlopeCallback">The set Slope Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public Slope(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, nameof(Slope))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slope"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setSlopeCallback">The set Slope Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public Slope(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
