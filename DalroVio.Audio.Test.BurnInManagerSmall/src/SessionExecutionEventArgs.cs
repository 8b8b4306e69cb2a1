using System;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// Raised when a session starts executing a step.
    /// </summary>
    public class SessionExecutionEventArgs : EventArgs
    {
        public BurnInSession Session { get; private set; }

        public SessionExecutionEventArgs(BurnInSession S)
        {
            Session = S;
        }
    }
}
