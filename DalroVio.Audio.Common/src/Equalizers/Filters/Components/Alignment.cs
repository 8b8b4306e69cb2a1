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
    /// Represents a Alignment component
    /// </summary>
    public class Alignment : StandardComponentWithCommandBase<CrossoverFilterAlignment>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Alignment" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setAlignmentCallback">The set Alignment Callback.</param>
        public Alignment(IComponentContainer container, IStateDetails<CrossoverFilterAlignment> stateDetails, InvokeCommandCallback<CrossoverFilterAlignment> setAlignmentCallback) : this(container, stateDetails, setAlignmentCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Alignment" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setAlignmentCallback">The set Alignment Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public Alignment(IComponentContainer container, IStateDetails<CrossoverFilterAlignment> stateDetails, InvokeCommandCallback<CrossoverFilterAlignment> setAlignmentCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setAlignmentCallback, conditionForSynchronizeOnEditableStateChanging, nameof(Alignment))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Alignment"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setAlignmentCallback">The set Alignment Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public Alignment(IComponentContainer container, IStateDetails<CrossoverFilterAlignment> stateDetails, InvokeCommandCallback<CrossoverFilterAlignment> setAlignmentCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setAlignmentCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
