/*
 * Supplies the names, description and AES67 settings shared by DSP+ device subclasses, which pass
 * their version and name suffix to the base constructor.
 */
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    /// <summary>
    /// Base class for the Duecanali DSP+ devices.
    /// </summary>
    public abstract class DuecanaliDspPlus : DuecanaliBase, ISupportAes67Source, ISupportAES67Settings
    {
        /// <summary>
        /// Whether the device supports a gateway to be configured
        /// </summary>
        public bool SupportsGatewaySet => true;

        public int NumberOfAes67Sources => 4;

        public override string Description => "A Duecanali DSP+ device";

        public override string Name => $"Duecanali {m_nameSuffix} DSP+";

        public override string ShortName => $"2CH-{m_nameSuffix}DSP+";

        /// <summary>
        /// The base always receives the version with "_P" appended, so version "1.2" becomes
        /// "1.2_P".
        /// </summary>
        protected DuecanaliDspPlus(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version + "_P", nameSuffix)
        {
        }

        /// <summary>
        /// Yields five fixed latencies in ascending order, from 2000 to 10000, anew on each
        /// enumeration.
        /// </summary>
        public IEnumerable<int> GetAES67Latencies()
        {
            yield return 2000;
            yield return 4000;
            yield return 5000;
            yield return 6000;
            yield return 10000;
        }
    }
}
