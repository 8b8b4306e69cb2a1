/*
 * Gives a plugin a control context inside the emulator. The emulator-taking constructor builds a
 * service locator over it, while the parameterless one leaves Services null. SelectedEntity always
 * reads null and ignores writes.
 */
using Armonia.Presentation.Common.ViewModels.Plugin;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Entities;

namespace Armonia.Presentation.Common.Test
{
    public class TestControlInfo : PropertyChangedBase, IControlInfo
    {
        public TestControlInfo()
        {
        }

        public TestControlInfo(ViewModelsEmulatorScreen emulator)
        {
            this.Services = new TestServiceLocator(emulator);
        }

        public ApplicationInfo Application { get; set; }

        public IServiceLocator Services { get; set; }

        public RemoteEntityWrapper SelectedEntity
        {
            get { return null; }
            set { }
        }
    }
}
