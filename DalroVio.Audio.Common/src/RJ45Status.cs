/*
 * Immutable record of an RJ45 port's presence, AES3 support and link state, all fixed by the
 * constructor.
 */
namespace DalroVio.Audio.Common
{

    public class RJ45Status
    {
        private readonly bool m_IsPresent;
        private readonly KAESOP.RJ45LinkState m_LinkState;
        private readonly bool m_SupportsAES3;

        public KAESOP.RJ45LinkState LinkState
        {
            get { return m_LinkState; }
        }

        public bool IsPresent
        {
            get { return m_IsPresent; }
        }

        public bool SupportsAES3
        {
            get { return m_SupportsAES3; }
        }

        /// <summary>
        /// The arguments come in the order presence, AES3 support, link state, which differs from
        /// the property order.
        /// </summary>
        public RJ45Status(bool isPresent, bool supportsAES3, KAESOP.RJ45LinkState linkState)
        {
            m_IsPresent = isPresent;
            m_SupportsAES3 = supportsAES3;
            m_LinkState = linkState;
        }
    }

}
