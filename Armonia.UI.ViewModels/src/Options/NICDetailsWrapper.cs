/*
 * Keeps an editable copy of a network interface's status and Dante flag and raises change
 * notifications when either changes. Read copies both values in from the wrapped NICDetails, and
 * the constructor calls it, while Apply writes them back, so edits stay local until Apply is
 * called.
 */
using DalroVio.Network;

namespace Armonia.UI.ViewModels.Options
{
    public class NICDetailsWrapper : DalroVio.BaseImplementations.PropertyChangedBase
    {
        public NICDetails Nic { get; }

        private bool m_isDanteInterface;
        private NICState m_state;

        public NICState Status
        {
            get
            {
                return m_state;
            }
            set
            {
                if (m_state == value)
                    return;

                m_state = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public bool IsDanteInterface
        {
            get
            {
                return m_isDanteInterface;
            }
            set
            {
                // Sets are ignored for non-Ethernet interfaces, so their flag stays false even if
                // the NIC reports true, and Apply then writes false back.
                if (Nic.Type != NICType.Ethernet)
                    return;

                if (m_isDanteInterface == value)
                    return;

                m_isDanteInterface = value;
                OnPropertyChanged(nameof(IsDanteInterface));
            }
        }

        public NICDetailsWrapper(NICDetails nic)
        {
            Nic = nic;
            Read();
        }

        public void Apply()
        {
            Nic.Status = Status;
            Nic.IsDanteInterface = IsDanteInterface;
        }

        public void Read()
        {
            Status = Nic.Status;
            IsDanteInterface = Nic.IsDanteInterface;
        }
    }
}
