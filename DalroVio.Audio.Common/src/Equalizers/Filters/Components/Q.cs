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
    /// Represents a Q component
    /// </summary>
    public class Q : StandardComponentWithCommandBase<double>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Q" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setQCallback">The set Q Callback.</param>
        public Q(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setQCallback) : this(container, stateDetails, setQCallback, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Q" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setQCallback">The set Q Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition to check when editable state is change.</param>
        public Q(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setQCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : this(container, stateDetails, setQCallback, conditionForSynchronizeOnEditableStateChanging, nameof(Q))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Q"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="stateDetails">The state details.</param>
        /// <param name="setQCallback">The set Q Callback.</param>
        /// <param name="conditionForSynchronizeOnEditableStateChanging">The condition for synchronize on editable state changing.</param>
        /// <param name="name">The name.</param>
        public Q(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setQCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setQCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
    }
}
