/*
 * Base record of one evaluation moment: the token it was taken for and a timestamp, both fixed
 * after construction.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Events
{
    public class Snapshot
    {
        private readonly DateTime m_Timestamp;
        private readonly ConditionToken m_Token;

        public ConditionToken Token { get { return m_Token; } }
        public DateTime Timestamp { get { return m_Timestamp; } }

        /// <summary>
        /// The timestamp is stored as given; the subclasses here pass DateTime.Now.
        /// </summary>
        public Snapshot(DateTime timestamp, ConditionToken token)
        {
            // A token is required, since evaluations reach the sentry through it.
            if (token == null)
            {
                throw new ArgumentNullException("token");
            }
            m_Token = token;
            m_Timestamp = timestamp;
        }
    }
}
