/*
 * Pairs a DanteDevice with an Editing flag for binding; both setters follow one pattern, storing
 * and notifying only when the value differs.
 */
using DalroVio.BaseImplementations;
using DalroVio.Wrapper.Audinate.Models;

namespace Armonia.Workspace.ViewModels.Wrappers
{
    public class DanteDeviceWrapper : DisposablePropertyChangedBase
    {
        private DanteDevice m_device;
        public DanteDevice Device
        {
            get => m_device;
            set
            {
                // The comparison uses ==, so assigning an equal value makes no OnPropertyChanged
                // call.
                if (m_device == value) return;
                m_device = value;
                OnPropertyChanged(nameof(Device));
            }
        }

        private bool m_editing;
        public bool Editing
        {
            get => m_editing;
            set { if (m_editing == value) return; m_editing = value; OnPropertyChanged(nameof(Editing)); }
        }

    }
}
