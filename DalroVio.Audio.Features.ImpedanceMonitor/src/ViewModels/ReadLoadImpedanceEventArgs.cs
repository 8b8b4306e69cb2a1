using System;

namespace DalroVio.Audio.Features.ImpedanceMonitor.ViewModels
{
    /// <summary>
    /// Event argument created by LiveImpedanceControl when the load impedance is read.
    /// </summary>
    public class ReadLoadImpedanceEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction, so handlers all see the same result for one read.
        /// </summary>
        private readonly bool m_Success;     

        public bool Success
        {
            get
            {
                return m_Success;
            }
        }

        /// <summary>
        /// success reports whether the load impedance read succeeded.
        /// </summary>
        public ReadLoadImpedanceEventArgs(bool success)
        {
            m_Success = success;
        }
    }
}
