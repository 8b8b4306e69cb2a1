using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Armonia.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// The requests of the WCF service plug-in (004): its service raises them and the audio system answers
    /// from its models (ISupportWCFSystemSchema: type and schema) and its entities (ISupportWCFSystemSettings:
    /// processing configuration of one DSP).
    /// </summary>
    public sealed partial class AudioSystem
    {
        public void WCFGetSupportedModel(object sender, GetSupportedDeviceTypesEventArgs e)
        {
            e.DspSupported.AddRange(Models.OfType<ISupportWCFSystemSchema>().Select(m => m.DSPType));
        }

        public void WCFGetModelFeatures(object sender, GetDeviceTypeSchemaEventArgs e)
        {
            e.DspSchema = findWCFModel(e.DspRequested)?.DSPSchema;
        }

        /// <summary>The id of the status <see cref="GetWCFRepresentation"/> gives.</summary>
        public const string WCF_STATUS_ID = "WCF";

        /// <summary>The registry key under which that status holds the processing group (data-contract XML).</summary>
        public const string WCF_CONFIGURATION_KEY = "SystemConfiguration";

        /// <summary>
        /// The system's configuration as the WCF service hands it out (<see cref="WCFGetSystemArchitecture"/>), kept as a
        /// status: the processing group of the entities' DSPs written by the data-contract serializer. Null when no entity
        /// takes part in it.
        /// </summary>
        public BaseStatus GetWCFRepresentation()
        {
            var dsps = Entities.OfType<ISupportWCFSystemSettings>().Select(s => s.WrapMeIntoSpeakerData()).Where(d => d != null).ToArray();
            if (dsps.Length == 0)
                return null;

            var serializer = new DataContractSerializer(typeof(LogicalProcessingGroup));
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(writer))
                    serializer.WriteObject(xmlWriter, new LogicalProcessingGroup { DSPs = dsps });

                var status = new BaseStatus { Id = WCF_STATUS_ID };
                status.Registry[WCF_CONFIGURATION_KEY] = writer.ToString();
                return status;
            }
        }

        public void WCFGetSystemArchitecture(object sender, GetProcessingConfigurationEventArgs e)
        {
            var dsps = Entities.OfType<ISupportWCFSystemSettings>().Select(s => s.WrapMeIntoSpeakerData()).Where(d => d != null).ToArray();
            e.SystemConfiguration.Add(new LogicalProcessingGroup { DSPs = dsps });
        }

        /// <summary>
        /// Sets the configuration: a DSP that no entity holds yet gets a new entity of its type's model.
        /// </summary>
        public void WCFSetSystemArchitecture(object sender, SystemSettingsEventArgs e)
        {
            e.Executed = applyWCFConfiguration(e.Clusters, true);
        }

        /// <summary>
        /// Updates the configuration of the entities that hold the DSPs; creates none.
        /// </summary>
        public void WCFUpdateSystemArchitecture(object sender, SystemSettingsEventArgs e)
        {
            e.Executed = applyWCFConfiguration(e.Clusters, false);
        }

        private ISupportWCFSystemSchema findWCFModel(DSPTypeInfo type)
        {
            if (type == null)
                return null;
            return Models.OfType<ISupportWCFSystemSchema>().FirstOrDefault(m => m.DSPType != null && m.DSPType.UniqueTypeName == type.UniqueTypeName);
        }

        /// <summary>
        /// Each DSP goes to the entity whose own DSP data has its UniqueId; false when one found no entity.
        /// </summary>
        private bool applyWCFConfiguration(LogicalProcessingGroup[] clusters, bool createMissing)
        {
            if (clusters == null)
                return false;

            var executed = true;
            foreach (var dsp in clusters.Where(c => c != null && c.DSPs != null).SelectMany(c => c.DSPs))
            {
                var target = Entities.OfType<ISupportWCFSystemSettings>().FirstOrDefault(s => s.WrapMeIntoSpeakerData()?.UniqueId == dsp.UniqueId);
                if (target == null && createMissing)
                {
                    var model = findWCFModel(dsp.DSPType) as IEntityModel;
                    if (model != null && AddEntity(model.UniqueId, null, out IEntity entity, StatusOperation.Default))
                        target = entity as ISupportWCFSystemSettings;
                }

                if (target == null)
                {
                    executed = false;
                    continue;
                }

                target.WrapSpeakerDataIntoMe(dsp);
            }

            return executed;
        }
    }
}
