using Caliburn.Micro;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Windows;

namespace Armonia.Model;

/// <summary>
/// The audio system that an <see cref="IAudioSystemManagementService"/> manages. The service's interface sits
/// below the audio system's assembly and cannot name it; the project-file managers read it through the service,
/// which manages the audio system of the program's audio plug-in host.
/// </summary>
public static class AudioSystemManagementServiceExtensions
{
    extension(IAudioSystemManagementService service)
    {
        public AudioSystem AudioSystem
        {
            get { return IoC.Get<IAudioPluginHost>().AudioSystem; }
        }
    }
}
