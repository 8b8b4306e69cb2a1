/*
 * Hands out process-wide message ids from a static counter, with every read serialized by one
 * static lock.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Helper
{
    public class MessageSequenceHelper
    {
        #region Attributes

        private static readonly object m_locker = new object();
        private static int m_messageId;

        #endregion

        #region Properties

        public static int MessageId
        {
            get
            {
                lock (m_locker)
                {
                    // When the counter reaches int.MaxValue - 1 it resets to -1, so the next id
                    // returned is 0. The sequence runs 1, 2, …, MaxValue - 1, 0, 1, and the
                    // increment never overflows.
                    if (m_messageId + 1 >= int.MaxValue)
                        m_messageId = -1;

                    return ++m_messageId;
                } 
            }
        }

        #endregion
    }
}
