/*
 * Holds a sequence of doubles as remoteable state and decides when two such states count as equal.
 * Two sequences match when they have the same length and the values at each position differ by no
 * more than 1e-7 once the gap is rounded to seven decimal places. The shorter constructors pass on
 * to the five-argument one, using null for the condition and an empty name when these are not
 * given.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public class DoubleArrayWithPrecisionCompare : RemoteableComponent.WithCommand<IEnumerable<double>>
    {
        public DoubleArrayWithPrecisionCompare(IComponentContainer container, IStateDetails<IEnumerable<double>> stateDetails, InvokeCommandCallback<IEnumerable<double>> invokeCommand) : this(container, stateDetails, invokeCommand, null, string.Empty)
        {
        }

        public DoubleArrayWithPrecisionCompare(IComponentContainer container, IStateDetails<IEnumerable<double>> stateDetails, InvokeCommandCallback<IEnumerable<double>> invokeCommand, string name) : this(container, stateDetails, invokeCommand, null, name)
        {
        }

        public DoubleArrayWithPrecisionCompare(IComponentContainer container, IStateDetails<IEnumerable<double>> stateDetails, InvokeCommandCallback<IEnumerable<double>> invokeCommand, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, invokeCommand, conditionForSynchronizeOnEditableStateChanging, name)
        {
        }

        protected override bool AreStateEquals(IEnumerable<double> state1, IEnumerable<double> state2)
        {
            // Inputs that are not already lists are copied to arrays so the loop can use Count and
            // indexing.
            IList<double> st1 = state1 as IList<double> ?? state1.ToArray();
            IList<double> st2 = state2 as IList<double> ?? state2.ToArray();

            if (st1.Count != st2.Count)
            {
                return false;
            }

            for (int i = 0; i < st1.Count; i++)
            {
                var leftValue = st1[i];
                var rightValue = st2[i];

                // For example, 1.00000004 against 1.0 leaves a gap of 4e-8, which rounds to 0, so
                // the values match. A gap of 2e-7 stays above 1e-7, so the states differ.
                if (Math.Round(Math.Abs(leftValue - rightValue), 7) > 1e-7)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
