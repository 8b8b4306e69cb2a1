using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary> Class to keep the current status of a flexa
    /// </summary>
    public class StatusUpdateOperation : BaseOperation
    {
        /// <summary>
        /// Stored as passed in, with no null check; there is no setter, so it stays fixed for the
        /// operation's lifetime.
        /// </summary>
        private BaseStatus m_Status;

        public StatusUpdateOperation(BaseStatus status)
        {
            m_Status = status;
        }

        public BaseStatus Status
        {
            get { return m_Status; }
        }

    }
}
