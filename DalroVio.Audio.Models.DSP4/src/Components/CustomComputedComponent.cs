/*
 * Derives this component's state from other components' states by passing their current values to
 * a caller-supplied function, and keeps it current by recomputing whenever an input reports a
 * change of its State property. The constructor stores the inputs and the function, then starts
 * computation at once, which subscribes to each input and computes a first value. StopComputation
 * unsubscribes again. Disposing stops computation and drops both references, after which
 * StartComputation returns false.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.Linq;
using System.Threading;

namespace DalroVio.Audio.Models.DSP4.Components
{
    public class CustomComputedComponent<T> : ComputedComponent<T>, IDisposable
    {
        #region Constructors

        public CustomComputedComponent(IComponentContainer container, IStateDetails<T> stateDetails, Func<T[], T> function, params IComponent<T>[] inputs) : base(container, stateDetails)
        {
            m_Inputs = inputs;
            m_Function = function;
            StartComputation();
        }

        #endregion

        #region IDisposable

        void IDisposable.Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public override bool StartComputation()
        {
            // Reads the field into a local so that a Dispose nulling m_Inputs during this call
            // does not change the array being subscribed to.
            var tmpInputs = m_Inputs;
            // The compare-exchange moves m_IsComputing from 0 to 1 only if it was 0, so a second
            // start while running returns false instead of attaching the handler twice.
            if (tmpInputs != null && Interlocked.CompareExchange(ref m_IsComputing, 1, 0) == 0)
            {
                foreach (var input in tmpInputs)
                {
                    input.PropertyChanged += OnInputPropertyChanged;
                }
                ComputeState();
                return true;
            }
            return false;
        }

        private void OnInputPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IComponent<T>.State)))
            {
                ComputeState();
            }
        }

        private void ComputeState()
        {
            var tmpFunc = m_Function;
            if (tmpFunc != null)
            {
                // Input states are passed in the order of m_Inputs: inputs whose states are 2 and
                // 3 give the function [2, 3].
                SetComputedState(tmpFunc(m_Inputs.Select(x => x.State).ToArray()));
            }
        }

        public override bool StopComputation(bool aborted)
        {
            var tmpInputs = m_Inputs;
            // Mirrors StartComputation: only the call that moves the flag from 1 to 0
            // unsubscribes.
            if (tmpInputs != null && Interlocked.CompareExchange(ref m_IsComputing, 0, 1) == 1)
            {
                foreach (var input in tmpInputs)
                {
                    input.PropertyChanged -= OnInputPropertyChanged;
                }
                return true;
            }
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopComputation(aborted: true);
                m_Inputs = null;
                m_Function = null;
            }
        }

        ~CustomComputedComponent()
        {
            Dispose(disposing: false);
        }
        #endregion

        #region Fields

        private Func<T[], T> m_Function;
        private IComponent<T>[] m_Inputs;
        /// <summary>
        /// 1 while subscribed to the inputs, 0 otherwise; changed only through Interlocked.
        /// </summary>
        private int m_IsComputing;

        #endregion
    }
}
