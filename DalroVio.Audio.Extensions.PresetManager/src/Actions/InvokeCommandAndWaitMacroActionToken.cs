/*
 * Command token that postpones its success signal. BeginSignalSuccess schedules the base
 * implementation through DelayedCall after the configured delay, passing the operation as the
 * call's single argument.
 */
using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Threading;
using System;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class InvokeCommandAndWaitMacroActionToken : InvokeCommandMacroActionToken
    {
        private readonly TimeSpan m_Delay;

        public InvokeCommandAndWaitMacroActionToken(TimeSpan delay, InvokeCommandMacroAction action, Macro macro)
            : base(action, macro)
        {
            m_Delay = delay;
        }

        protected override void BeginSignalSuccess(Operation operation)
        {
            DelayedCall.Invoke(new System.Threading.ParameterizedThreadStart(args =>
            {
                BaseBeginSignalSuccess((Operation)args);
            }), m_Delay, new object[] { operation });
        }

        /// <summary>
        /// Calls the base implementation. The delayed callback cannot reach it through the
        /// overridden method without looping back into the delay.
        /// </summary>
        private void BaseBeginSignalSuccess(Operation operation)
        {
            base.BeginSignalSuccess(operation);
        }
    }
}
