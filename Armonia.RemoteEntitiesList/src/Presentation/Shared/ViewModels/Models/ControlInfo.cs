using System.ComponentModel.Composition;
using DalroVio.Audio.Windows;

namespace Armonia.Presentation.Shared.ViewModels.Models
{
    /// <summary>
    /// The control information the container hands the device administration screens it creates:
    /// the audio system of the running host, and a fresh application information.
    /// </summary>
    [Export(typeof(IControlInfo))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ControlInfo : IControlInfo
    {
        [ImportingConstructor]
        public ControlInfo(IAudioPluginHost host)
        {
            this.Application = new ApplicationInfo();
            this.AudioSystem = host.AudioSystem;
        }

        public ApplicationInfo Application { get; }

        public AudioSystem AudioSystem { get; }
    }
}
