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
    /// Represents a Crossover Kind component
    /// </summary>
    public class CrossoverKind : StandardComponentWithCommandBase<CrossoverFilterKind>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CrossoverKind" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setCrossoverKindCallback">The set Crossover Kind Callback.</param>
        public CrossoverKind(IComponentContainer container, IStateDetails<CrossoverFilterKind> stateDetails, InvokeCommandCallback<CrossoverFilterKind> setCrossoverKindCallback) : this(container, stateDetails, setCrossoverKindCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossoverKind" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setCrossoverKindCallback">The set Crossover Kind Callback</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public CrossoverKind(IComponentContainer container, IStateDetails<CrossoverFilterKind> stateDetails, InvokeCommandCallback<CrossoverFilterKind> setCrossoverKindCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setCrossoverKindCallback, conditionForSynchronizeOnEditableStateChanging, "Kind")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossoverKind"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setCrossoverKindCallback">The set Crossover Kind Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public CrossoverKind(IComponentContainer container, IStateDetails<CrossoverFilterKind> stateDetails, InvokeCommandCallback<CrossoverFilterKind> setCrossoverKindCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setCrossoverKindCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
