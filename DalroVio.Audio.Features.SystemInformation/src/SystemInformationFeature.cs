using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Features.SystemInformation
{
    /// <summary>
    /// The system-information feature of one audio system: it ties the system to the information its
    /// factory holds.
    /// </summary>
    public class SystemInformationFeature : Feature
    {
        public SystemInformationFeature(SystemInformationFeatureFactory factory, AudioSystem audioSystem)
            : base(factory)
        {
            AudioSystem = audioSystem;
        }

        public AudioSystem AudioSystem { get; }

        /// <summary>
        /// The information the factory holds for the systems it extends.
        /// </summary>
        public SystemInformation SystemInformation => ((SystemInformationFeatureFactory)Factory).SystemInformation;
    }
}
