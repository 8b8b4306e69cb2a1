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
    /// Represents a Dual Raised Cosine Type component.
    /// </summary>
    public class DualRaisedCosineType : StandardComponentWithCommandBase<DualRaisedCosineShelfType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DualRaisedCosineType" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setDualRaisedCosineTypeCallback">The set Dual Raised Cosine Type Callback.</param>
        public DualRaisedCosineType(IComponentContainer container, IStateDetails<DualRaisedCosineShelfType> stateDetails, InvokeCommandCallback<DualRaisedCosineShelfType> setDualRaisedCosineTypeCallback) : this(container, stateDetails, setDualRaisedCosineTypeCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DualRaisedCosineType" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setDualRaisedCosineTypeCallback">The set Dual Raised Cosine Type Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public DualRaisedCosineType(IComponentContainer container, IStateDetails<DualRaisedCosineShelfType> stateDetails, InvokeCommandCallback<DualRaisedCosineShelfType> setDualRaisedCosineTypeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setDualRaisedCosineTypeCallback, conditionForSynchronizeOnEditableStateChanging, "Type")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DualRaisedCosineType"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setDualRaisedCosineTypeCallback">The set Dual Raised Cosine Type Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public DualRaisedCosineType(IComponentContainer container, IStateDetails<DualRaisedCosineShelfType> stateDetails, InvokeCommandCallback<DualRaisedCosineShelfType> setDualRaisedCosineTypeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setDualRaisedCosineTypeCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }

        /// <summary>
        /// Updates the remote state.
        /// </summary>
        /// <param name="value">The value to update.</param>
        /// <returns>
        /// True if command was generated, false otherwise.
        /// </returns>
        public override bool UpdateRemoteState(object value)
        {
            // The incoming value may arrive as a name or number rather than the enum type, so it
            // is normalized through its string form. Enum.Parse throws on text that matches no
            // member, and a null value throws on ToString.
            return base.UpdateRemoteState(Enum.Parse(typeof(DualRaisedCosineShelfType), value.ToString()));
        }
    }
}
