using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    /// <summary>
    /// Settings for random type parametric equalizer where
    /// each band is a two order IIR structure
    /// </summary>
    [DataContract]
    public class IIRCascade
    {
        /// <summary>
        /// Enable / Disable block state
        /// </summary>
        [DataMember]
        public bool Enabled
        {
            // Under [DataContract] only [DataMember] members are serialized, and Enabled has one,
            // so its value is both sent and received.
            get;
            set;
        }
    }
}
