/*
 * Wraps an ISynchronizableItem with a Read/Write choice where one flag is always the opposite of
 * the other. Setting either flag flips the other, marks the item as Choosed and asks the
 * IDesyncWindow manager to re-evaluate all selections.
 */
using Caliburn.Micro;
using DalroVio.ArmoniaProMan.Common.Interfaces;
using DalroVio.UI.Interface;

namespace DalroVio.UI.ViewModels.MessageBox
{
    public class SynchronizableItem : PropertyChangedBase
    {
        /// <summary>
        /// Manager that receives EvaluateAllSelections after every Read or Write change.
        /// </summary>
        readonly IDesyncWindow m_manager;

        bool m_choosed;
        bool m_read;
        bool m_write;
        public ISynchronizableItem Item { get; private set; }

        public bool Read
        {
            get { return m_read; }
            set
            {
                if (m_read == value)
                    return;
                m_read = value;
                NotifyOfPropertyChange(() => Read);
                // Keeps Write opposite to Read. Write's setter calls back here, finds Read already
                // equal and returns, so the recursion stops after one hop. One change therefore
                // reaches onChoose from both setters.
                Write = !m_read;
                onChoose();
            }
        }

        public bool Choosed
        {
            get { return m_choosed; }
            set
            {
                if (m_choosed == value)
                    return;
                m_choosed = value;
                NotifyOfPropertyChange(() => Choosed);
            }
        }

        public bool Write
        {
            get { return m_write; }
            set
            {
                if (m_write == value)
                    return;
                m_write = value;
                NotifyOfPropertyChange(() => Write);
                Read = !m_write;
                onChoose();
            }
        }

        public SynchronizableItem(IDesyncWindow manager, ISynchronizableItem item)
        {
            m_manager = manager;
            Item = item;
        }

        void onChoose()
        {
            Choosed = true;
            m_manager.EvaluateAllSelections();
        }
    }
}
