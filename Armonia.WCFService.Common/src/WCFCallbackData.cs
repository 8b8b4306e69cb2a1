/*
 * Defines the event argument types that carry requests and results for system settings, supported
 * device types, device-type schemas and processing configuration. Handlers read the
 * constructor-set inputs and fill the settable outputs. It also defines a MeasureSentry subclass
 * that records an entity, and interfaces for types that exchange their data with these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using DalroVio.Entities;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;

namespace Armonia.WCFService.Common
{
    public class SystemSettingsEventArgs : EventArgs
    {
        /// <summary>
        /// Null when the constructor receives null clusters; otherwise it holds a Clone of the
        /// caller's array, so later changes to that array's slots do not show here.
        /// </summary>
        public LogicalProcessingGroup[] Clusters { get; private set; }
        public bool CreateNewSystem { get; private set; }
        public bool CreateAdvancedGroups { get; private set; }

        /// <summary>
        /// Starts false and stays settable, so a handler can report back whether it acted on the
        /// request.
        /// </summary>
        public bool Executed { get; set; }

        public SystemSettingsEventArgs(LogicalProcessingGroup[] clusters, bool createAdvancedGroups,
                                       bool createNewSystem = false)
        {
            if (clusters != null)
                Clusters = clusters.Clone() as LogicalProcessingGroup[];

            CreateAdvancedGroups = createAdvancedGroups;
            CreateNewSystem = createNewSystem;
            Executed = false;
        }
    }

    public class GetSupportedDeviceTypesEventArgs : EventArgs
    {
        public List<DSPTypeInfo> DspSupported { get; set; }

        public GetSupportedDeviceTypesEventArgs()
        {
            // Created empty here so handlers can add entries without a null check.
            DspSupported = new List<DSPTypeInfo>();
        }
    }

    public class GetDeviceTypeSchemaEventArgs : EventArgs
    {
        public DSPTypeInfo DspRequested { get; private set;}
        /// <summary>
        /// Stays null until a handler supplies the schema for DspRequested.
        /// </summary>
        public DSPSchema DspSchema { get; set; }

        public GetDeviceTypeSchemaEventArgs(DSPTypeInfo dspTypeInfo)
        {
            DspRequested = dspTypeInfo;
        }
    }

    public class GetProcessingConfigurationEventArgs : EventArgs
    {
        public List<LogicalProcessingGroup> SystemConfiguration { get; set; }

        public GetProcessingConfigurationEventArgs()
        {
            SystemConfiguration = new List<LogicalProcessingGroup>();
        }
    }

    public class WCFSentry : MeasureSentry
    {
        public IEntity Notifier { get; private set; }

        public WCFSentry(IEntity entity, INotifyPropertyChanged[] sentryComponents, string[] properties,
            MeasureSentry.MeasureEvaluator<object> evaluator) : base(sentryComponents, properties, evaluator, 0)
        {
            // Keeps the entity next to the sentry state passed on to the MeasureSentry base
            // constructor.
            Notifier = entity;
        }
    }

    public interface ISupportWCFMechanicalSettings
    {
        IEnumerable<WCFSentry> GetWCFSentries();
        void WrapMechanicalDataIntoMe(double mechanicalData);
    }

    public interface ISupportWCFSystemSchema
    {
        DSPTypeInfo DSPType { get; }
        DSPSchema DSPSchema { get; }
    }

    public interface ISupportWCFSystemSettings
    {
        void WrapSpeakerDataIntoMe(DSP sourceSpeaker);
        DSP WrapMeIntoSpeakerData();
    }
}
