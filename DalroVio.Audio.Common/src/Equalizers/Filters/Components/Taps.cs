/*
 * Holds a filter's tap coefficients as a sequence of doubles that can be edited and sent as a
 * command. The constructors fill in a null synchronize condition and the name "Taps", then reach
 * the full one, which passes true as the final base argument. Comparing states and sending them
 * through the callback are both left to the base class.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Entities.Components;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    public class Taps : StandardComponentWithCommandBase<IEnumerable<double>>
    {
        #region Constructors

        /// <summary>
        /// Passes null as the synchronize condition.
        /// </summary>
        public Taps(IComponentContainer container, IStateDetails<IEnumerable<double>> stateDetails, InvokeCommandCallback<IEnumerable<double>> setTapsCallback)
            : this(container, stateDetails, setTapsCallback, null)
        { }

        public Taps(IComponentContainer container, IStateDetails<IEnumerable<double>> stateDetails, InvokeCommandCallback<IEnumerable<double>> setTapsCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setTapsCallback, conditionForSynchronizeOnEditableStateChanging, "Taps")
        { }

        /// <summary>
        /// Each argument goes to the base unchanged, with true as the last one.
        /// </summary>
        public Taps(IComponentContainer container, IStateDetails<IEnumerable<double>> stateDetails, InvokeCommandCallback<IEnumerable<double>> setTapsCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setTapsCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

        #endregion
    }
}
