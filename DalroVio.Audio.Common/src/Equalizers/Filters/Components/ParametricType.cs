using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    /// <summary>
    /// Represents a ParametricType component.
    /// </summary>
    public class ParametricType : StandardComponentWithCommandBase<ParametricFilterType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParametricType" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setParametricTypeCallback">The set ParametricType Callback.</param>
        public ParametricType(IComponentContainer container, IStateDetails<ParametricFilterType> stateDetails, InvokeCommandCallback<ParametricFilterType> setParametricTypeCallback) : this(container, stateDetails, setParametricTypeCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametricType" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setParametricTypeCallback">The set ParametricType Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public ParametricType(IComponentContainer container, IStateDetails<ParametricFilterType> stateDetails, InvokeCommandCallback<ParametricFilterType> setParametricTypeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setParametricTypeCallback, conditionForSynchronizeOnEditableStateChanging, "Type")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametricType"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setParametricTypeCallback">The set ParametricType Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public ParametricType(IComponentContainer container, IStateDetails<ParametricFilterType> stateDetails, InvokeCommandCallback<ParametricFilterType> setParametricTypeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setParametricTypeCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
