/*
 * Exposes processing-configuration and device-type operations by raising an event for each call
 * and packing whatever the attached handler leaves in the event args into a one-element
 * ReturnMessage array. Each operation starts from an error result and reports success only once a
 * handler has run; for set and update, the handler must also mark the args Executed. Separately,
 * it follows audio entities that support WCF mechanical settings. When an entity is added, the
 * service waits for its initialization event, then collects and watches the entity's WCFSentry
 * objects. When the entity is removed, its sentries are dropped and unsubscribed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using DalroVio.Audio.Common.WCFService;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;
using DalroVio.Audio.Common.WCFService.OperationContracts;
using DalroVio.Entities;
using Armonia.WCFService.Common;
using ErrorCode = DalroVio.Audio.Common.WCFService.Common.ErrorCode;
using ErrorLevel = DalroVio.Audio.Common.WCFService.Common.ErrorLevel;
using Version = DalroVio.Audio.Common.WCFService.Common.Version;

namespace Armonia.WCFService
{
    /// <summary>
    /// Single instancing runs every call on one object, so the event handlers attached to it and
    /// the sentry list are seen by all calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ArmoniaWCFService : IArmoniaWCFService, IEaseFocus
    {
        #region Events


        public event EventHandler<SystemSettingsEventArgs> SetProcessingConfigurationInvoked;
        public event EventHandler<SystemSettingsEventArgs> UpdateProcessingConfigurationInvoked;
        public event EventHandler<GetSupportedDeviceTypesEventArgs> GetSupportedDeviceTypesInvoked;
        public event EventHandler<GetDeviceTypeSchemaEventArgs> GetDeviceTypeSchemaInvoked;
        public event EventHandler<GetProcessingConfigurationEventArgs> GetProcessingConfigurationInvoked;

        #endregion


        #region Properties


        /// <summary>
        /// Fixed in the constructor and handed out unchanged by GetServerVersion.
        /// </summary>
        private Version ServiceVersion { get; set; }
        /// <summary>
        /// Filled in OnEntityInitializationSucceeded and pruned in OnAudioSystemEntityRemoved by
        /// matching each sentry's Notifier Id to the removed entity's Id.
        /// </summary>
        private List<WCFSentry> WCFSentries { get; set; }


        #endregion


        #region Constructor


        public ArmoniaWCFService()
        {
            // With Major 1 and the rest 0, clients read version 1.0.0.0.
            ServiceVersion = new Version { Build = 0, Major = 1, Minor = 0, Revision = 0 };
            WCFSentries = new List<WCFSentry>();
        }

        #endregion


        #region IArmoniaWCFService Members


        public ReturnMessage[] SetProcessingConfiguration(LogicalProcessingGroup[] groups)
        {
            // This default survives when no handler is attached or the handler leaves Executed
            // unset.
            ReturnMessage returnMessage = new ReturnMessage { Level = ErrorLevel.Error, Code = ErrorCode.GeneralFailure };

            // Checks each nesting level for null in turn: the array, each group, its DSPs, each
            // DSP's Inputs, then each input's OutputChannels. Because || short-circuits, a later
            // test runs only once the earlier levels are known to be non-null. For example, a
            // group whose only DSP has null Inputs stops at the fourth test.
            if (groups == null || groups.Any(cluster => cluster == null) || groups.Any(cluster => cluster.DSPs == null) || groups.Any(cluster => cluster.DSPs.Any(speaker => speaker.Inputs == null)) || groups.Any(cluster => cluster.DSPs.Any(speaker => speaker.Inputs.Any(way => way.OutputChannels == null))))
                returnMessage.Code = ErrorCode.InvalidArgument;

            if (SetProcessingConfigurationInvoked != null)
            {
                // Matches UpdateProcessingConfiguration except for the second constructor
                // argument, which is true here and false there.
                SystemSettingsEventArgs systemSettingsEventArgs = new SystemSettingsEventArgs(groups, true, false);
                SetProcessingConfigurationInvoked(this, systemSettingsEventArgs);
                // The handler decides success by setting Executed; merely being attached is not
                // enough.
                if (systemSettingsEventArgs.Executed)
                {
                    returnMessage.Level = ErrorLevel.NoError;
                    returnMessage.Code = ErrorCode.Success;
                }
            }
            // Every operation returns exactly one message, wrapped in an array.
            return new ReturnMessage[] { returnMessage };
        }


        /// <summary>
        /// Mirrors SetProcessingConfiguration but raises the update event.
        /// </summary>
        public ReturnMessage[] UpdateProcessingConfiguration(LogicalProcessingGroup[] groups)
        {
            ReturnMessage returnMessage = new ReturnMessage { Level = ErrorLevel.Error, Code = ErrorCode.GeneralFailure };

            if (groups == null || groups.Any(cluster => cluster == null) || groups.Any(cluster => cluster.DSPs == null) || groups.Any(cluster => cluster.DSPs.Any(speaker => speaker.Inputs == null)) || groups.Any(cluster => cluster.DSPs.Any(speaker => speaker.Inputs.Any(way => way.OutputChannels == null))))
                returnMessage.Code = ErrorCode.InvalidArgument;

            if (UpdateProcessingConfigurationInvoked != null)
            {
                // The second argument, false, is what separates an update from a set for the
                // handler.
                SystemSettingsEventArgs systemSettingsEventArgs = new SystemSettingsEventArgs(groups, false, false);
                UpdateProcessingConfigurationInvoked(this, systemSettingsEventArgs);
                if (systemSettingsEventArgs.Executed)
                {
                    returnMessage.Level = ErrorLevel.NoError;
                    returnMessage.Code = ErrorCode.Success;
                }
            }
            return new ReturnMessage[] { returnMessage };
        }


        public ReturnMessage[] GetSupportedDeviceTypes(out DSPTypeInfo[] typeInfos)
        {
            ReturnMessage returnMessage = new ReturnMessage { Level = ErrorLevel.Error, Code = ErrorCode.GeneralFailure };
            // Clients get null when no handler is attached.
            typeInfos = null;

            if (GetSupportedDeviceTypesInvoked != null)
            {
                GetSupportedDeviceTypesEventArgs getSupportedDeviceTypesEventArgs = new GetSupportedDeviceTypesEventArgs();
                GetSupportedDeviceTypesInvoked(this, getSupportedDeviceTypesEventArgs);
                // Unlike set and update, there is no Executed check, so success follows as soon as
                // the handler returns and DspSupported is copied into an array.
                typeInfos = getSupportedDeviceTypesEventArgs.DspSupported.ToArray();

                returnMessage.Level = ErrorLevel.NoError;
                returnMessage.Code = ErrorCode.Success;
            }
            return new ReturnMessage[] { returnMessage };
        }


        public ReturnMessage[] GetDeviceTypeSchema(DSPTypeInfo typeInfo, out DSPSchema schema)
        {
            ReturnMessage returnMessage = new ReturnMessage { Level = ErrorLevel.Error, Code = ErrorCode.GeneralFailure };
            schema = null;

            if (GetDeviceTypeSchemaInvoked != null)
            {
                // typeInfo is passed to the handler as received, with no null check here.
                GetDeviceTypeSchemaEventArgs getDeviceTypeSchemaEventArgs = new GetDeviceTypeSchemaEventArgs(typeInfo);
                GetDeviceTypeSchemaInvoked(this, getDeviceTypeSchemaEventArgs);
                // Whatever DspSchema holds after the handler, null included, is returned with a
                // success code.
                schema = getDeviceTypeSchemaEventArgs.DspSchema;
                returnMessage.Level = ErrorLevel.NoError;
                returnMessage.Code = ErrorCode.Success;
            }
            return new ReturnMessage[] { returnMessage };
        }


        public ReturnMessage[] GetServerVersion(out DalroVio.Audio.Common.WCFService.Common.Version v)
        {
            // The only operation that always succeeds, since it needs no handler.
            ReturnMessage returnMessage = new ReturnMessage { Level = ErrorLevel.NoError, Code = ErrorCode.Success };

            // Returns the instance built in the constructor.
            v = ServiceVersion;

            return new ReturnMessage[] { returnMessage };
        }


        public ReturnMessage[] GetProcessingConfiguration(out LogicalProcessingGroup[] groups)
        {
            ReturnMessage returnMessage = new ReturnMessage { Level = ErrorLevel.Error, Code = ErrorCode.GeneralFailure };
            groups = null;
            if (GetProcessingConfigurationInvoked != null)
            {
                GetProcessingConfigurationEventArgs getProcessingConfigurationEventArgs = new GetProcessingConfigurationEventArgs();
                GetProcessingConfigurationInvoked(this, getProcessingConfigurationEventArgs);
                // The handler's SystemConfiguration is copied into an array for the reply; success
                // is reported without an Executed check.
                groups = getProcessingConfigurationEventArgs.SystemConfiguration.ToArray();
                returnMessage.Level = ErrorLevel.NoError;
                returnMessage.Code = ErrorCode.Success;
            }
            return new ReturnMessage[] { returnMessage };
        }


        #endregion

        /// <summary>
        /// Metodo di gestione dell'evento di entrata di un entità all'interno del sistema audio. Il metodo è atto a vettorializzare i "sentry" restituiti per operazioni di comunicazione stato del sistema con "Warp" component.
        /// </summary>
        /// <param name="sender">Oggetto che ha catturato l'evento di interconnesione</param>
        /// <param name="entityAddedEventArgs">Argomenti dell'evento</param>
        public void OnAudioSystemEntityAdded(object sender, EntityAddedEventArgs entityAddedEventArgs)
        {
            // Entities that do not implement ISupportWCFMechanicalSettings are ignored entirely.
            IEntity entity = entityAddedEventArgs.Entity;
            ISupportWCFMechanicalSettings supportWCFEntity = entity as ISupportWCFMechanicalSettings;
            if (supportWCFEntity != null)
            {
                // MultiSynchronizableEntity signals through ChildrenInitializationSucceeded. Any
                // other supporting entity is cast to RemoteableEntity, and that cast throws
                // InvalidCastException if the entity is not one.
                if (entity is MultiSynchronizableEntity)
                    ((MultiSynchronizableEntity)entity).ChildrenInitializationSucceeded += OnEntityInitializationSucceeded;
                else
                    ((RemoteableEntity)entity).InitializationSucceeded += OnEntityInitializationSucceeded;
            }

        }


        /// <summary>
        /// Metodo di gestione dell'evento di uscita di un entità dal sistema audio. Il metodo ha lo scopo di disinvolgere le vettorializazioni precedentemente eseguite.
        /// </summary>
        /// <param name="sender">Oggetto che ha catturato l'evento di interconnesione</param>
        /// <param name="entityRemovedEventArgs">Argomenti dell'evento</param>
        public void OnAudioSystemEntityRemoved(object sender, EntityRemovedEventArgs entityRemovedEventArgs)
        {
            IEntity entity = entityRemovedEventArgs.Entity;
            ISupportWCFMechanicalSettings supportWCFEntity = entity as ISupportWCFMechanicalSettings;
            if (supportWCFEntity != null)
            {
                // The matches are copied to an array first, so removing them from WCFSentries
                // inside the loop does not change the sequence being enumerated.
                WCFSentry[] remSentrys = WCFSentries.Where(wcfs => wcfs.Notifier.Id == entityRemovedEventArgs.Entity.Id).ToArray();
                foreach (WCFSentry remSentry in remSentrys)
                {
                    WCFSentries.Remove(remSentry);
                    // Detaching stops a removed sentry from triggering resets through
                    // OnWcfSentryPropertyChanged.
                    remSentry.PropertyChanged -= OnWcfSentryPropertyChanged;

                }

                // Undoes the subscription made in OnAudioSystemEntityAdded, using the same type
                // split.
                if (entity is MultiSynchronizableEntity)
                    ((MultiSynchronizableEntity)entity).ChildrenInitializationSucceeded -= OnEntityInitializationSucceeded;
                else
                    ((RemoteableEntity)entity).InitializationSucceeded -= OnEntityInitializationSucceeded;
            }
        }

        /// <summary>
        ///  Metodo di gestione dell'evento di incremento del sistema. Il metodo ha lo scopo di vettorializzare i "sentry" restituiti per operazioni di comunicazione stato del sistema con il componente "Warp".
        /// </summary>
        /// <param name="sender">Oggetto che ha catturato l'evento di interconnesione</param>
        /// <param name="initializationSucceededEventArgs">Argomenti dell'evento</param>
        public void OnEntityInitializationSucceeded(object sender, InitializationSucceededEventArgs initializationSucceededEventArgs)
        {
            // The entity comes from the event args, not from sender, so the sender's type does not
            // matter.
            ISupportWCFMechanicalSettings supportWCFEntity = initializationSucceededEventArgs.Entity as ISupportWCFMechanicalSettings;
            if (supportWCFEntity != null)
            {
                // Runs before GetWCFSentries, so the sentries are read only after this call.
                supportWCFEntity.WrapMechanicalDataIntoMe(5d);
                foreach (WCFSentry newSentry in supportWCFEntity.GetWCFSentries())
                {
                    // Nothing checks for duplicates: each time the event fires, whatever
                    // GetWCFSentries returns is appended and subscribed again.
                    WCFSentries.Add(newSentry);
                    newSentry.PropertyChanged += OnWcfSentryPropertyChanged;
                }

            }


        }

        /// <summary>
        /// Puts a failed measurement back into its starting state by resetting the sentry that
        /// reported it.
        /// </summary>
        private void OnWcfSentryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications for any other property are ignored.
            if (e.PropertyName.Equals("MeasureState"))
            {
                // The sender is a WCFSentry that OnEntityInitializationSucceeded subscribed this
                // handler to.
                WCFSentry wcfsSender = (WCFSentry)sender;
                // Only the Failed state triggers Reset; every other MeasureState value is left
                // alone.
                if (wcfsSender.MeasureState == MeasureState.Failed)
                    wcfsSender.Reset();
            }
        }
    }


}
