/*
 * Declares the Ottocanali GPO alarm events: for each channel it builds three event definitions,
 * for load impedance, tone input voltage and tone output voltage. Each definition's condition
 * watches the matching alarm component of an OttoCanaliAmp. Activation registers localization keys
 * for those three identifiers. GetEventDefinitions grows the static m_EventDefinitions list step
 * by step, and two static counters record how far it has got, so repeated calls add only channels
 * not yet created. When configuration loads, stored declarations that differ from the defaults are
 * reset to them, and the definitions are rebuilt from the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Armonia.Common.Events;
using Armonia.Common.Events.Localization;
using DalroVio.Audio.Models.Adau;
using DalroVio.Audio.Models.Adau.Localization;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Declarations;
using DalroVio.Plugins;
using DalroVio.Utilities;
using DalroVio.Audio.Entities;

namespace DalroVio.Audio.Models.Adau
{
	/// <summary>
	/// This plugin declares events you want to detect on specific models you want to support.
	/// You don't need to specify events that are already included in the Entity.dll library because they
	/// are defined as constants in the EventGroupIdentifiers.cs file.
	/// </summary>
	[PluginInformationAttribute("d56a1e2f-5995-41bd-a8e3-39490421a91c", "Garsalin Ottocanali models events", typeof(EntityModelPlugin),
		Version = "3.0.2.1",
		Signature = "7A2CDE83B1DE9B00043305EC621E10931D6F38F7E250359BB8E856A8997225F4AAA8FF5AE29D566A1DA96F960F7E09CD5F91311036951B8A0CDD13046BE09A48C1C7EEB5676D95690BAAEBA9A2BDAACC196D965E5A472B712B84AAABFDD5C1CCA11D8FF812B1933608EC1AE7F1A719BF524741C2BD40CAD11A754A8529F510B7",
		Author = "John Doe",
		LoadPriority = 90,
		Description = @"Dummy plugin used provide events")]
	public class OttocanaliModelsEventsPlugin : AdauModelsEventsPlugin
	{
		#region Private fields
		/// <summary>
		/// Number of global channels already given definitions in m_EventDefinitions. It is static,
		/// so every instance shares it, and it is only ever incremented.
		/// </summary>
		private static int alreadyCreatedChannels = 0;
		/// <summary>
		/// Counts the modules already passed to addModuleDependantEvents; static and only
		/// incremented, like the channel counter.
		/// </summary>
		private static int alreadyCreatedModules = 0;
        #endregion

        #region Plugin Section

        protected OttocanaliModelsEventsPlugin(IEntityModelPluginHost host) : base(host)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();
			// The three identifiers are the same strings passed as the first argument of the
			// EventDefinitions in addChannelDependantEvents, each paired here with a key from
			// Helper.LocalizationSource.
			LocalizationRegister.Events.Register("{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E2}", "EVENT_ID_GpoImpedance", Helper.LocalizationSource);
            LocalizationRegister.Events.Register("{A20F918A-19D2-4A39-9D21-4BC05BCFD989}", "EVENT_ID_GpoToneIn", Helper.LocalizationSource);
            LocalizationRegister.Events.Register("{CC1DA122-F617-4333-B863-48E398767739}", "EVENT_ID_GpoToneOut", Helper.LocalizationSource);
        }

        /// <summary>
        /// This method is invoked when the configuration is loaded
        /// </summary>
        protected override void OnConfigurationLoaded()
        {
            // Runs only when the configuration holds a Declarations field that is an
            // EventDeclarationCollection; otherwise m_EventDefinitions is left as it was.
            if (Configuration.Fields.TryGetValue("Declarations", out var declarationsObj) &&
                declarationsObj is EventDeclarationCollection collection)
            {
                // load possibly user modified declarations
                var modifiedDeclarations = collection.ToArray();

                for (var index = 0; index < modifiedDeclarations.Length; index++)
                {
                    var declaration = modifiedDeclarations[index];
                    // Only single-value multi-observable declarations are compared with the
                    // defaults; every other kind stays as stored.
                    if (!(declaration is SingleValueMultiObservableEventDeclaration singleValueMultiObservableDeclaration))
                        continue;

                    // The position in the collection is used as the index into m_Declarations, so
                    // both must list the defaults in the same order; a position past its end has no
                    // default and is kept.
                    var originalIndex = collection.IndexOf(declaration);
                    // A null m_Declarations skips the comparison for every entry, so all stored
                    // declarations are kept.
                    if (m_Declarations == null || originalIndex >= m_Declarations.Count)
                        continue;
                    var defaultDeclaration = m_Declarations[originalIndex];

                    if (singleValueMultiObservableDeclaration.Equals(defaultDeclaration))
                        continue;

                    // a declaration that differs from the default one is replaced by the default one
                    collection[originalIndex] = defaultDeclaration;
                }

                // Stores the collection, after its in-place replacements, back under the same key.
                Configuration.Fields["Declarations"] = collection;

                m_EventDefinitions.Clear();
                // Each declaration is built into a definition, and a null Build result is dropped,
                // so the list can be shorter than the collection.
                m_EventDefinitions.AddRange(collection.Select(declaration => declaration.Build()).Where(d => d != null));
            }
        }
        /// <summary>
        /// Returns channel events definitions.
        /// </summary>
        /// <param name="numberOfModules">Number of modules.</param>
        /// <param name="numberOfChannelsPerModule">Number of channels per module.</param>
        /// <returns>The list of event definitions.</returns>
        public static new IEnumerable<EventDefinition> GetEventDefinitions(int numberOfModules, int numberOfChannelsPerModule)
        {
            var events = new List<EventDefinition>();
            AdauModelsEventsPlugin.GetEventDefinitions(numberOfModules, numberOfChannelsPerModule);
            // Example: 2 modules of 4 channels gives 8. On the first call the loop adds channels 0
            // to 7, three definitions each, 24 from this class, and leaves alreadyCreatedChannels
            // at 8. A later call with 3 modules adds only channels 8 to 11. A call asking for
            // fewer channels adds nothing and removes nothing.
            if (alreadyCreatedChannels < numberOfModules * numberOfChannelsPerModule)
            {
                // c is the global channel index, counted across modules. It is the value each
                // condition later uses to index GpioControllers.
                for (var c = alreadyCreatedChannels; c < numberOfModules * numberOfChannelsPerModule; c++)
                {
                    addChannelDependantEvents(c, m_EventDefinitions);
                    alreadyCreatedChannels++;
                }
            }
            // Starts at the saved module count, so each module index is passed once across all
            // calls; a smaller numberOfModules runs no iteration.
            for (var m = alreadyCreatedModules; m < numberOfModules; m++)
            {
                addModuleDependantEvents(m, m_EventDefinitions);
                alreadyCreatedModules++;
            }
            // The returned list is a copy of m_EventDefinitions taken after the additions, wrapped
            // read-only; later changes to m_EventDefinitions do not show in it.
            events.AddRange(m_EventDefinitions);
            return events.AsReadOnly();
        }


        #endregion
        #region Events



        #region static EventDefinition AddChannelDependantEvents

        /// <summary>
        /// Returns channels dependants events.
        /// </summary>
        /// <param name="channelGlobalIndex">The global channel index.</param>
        /// <param name="events">The previously created collection of event definitions.</param>
        protected static void addChannelDependantEvents(int channelGlobalIndex, List<EventDefinition> events)
        {
                 // Every definition joins the GpoAlarmOutOfRange group and gets 5 seconds as both
                 // its activation and deactivation delay.
                 events.Add(new EventDefinition(
                        "{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E2}",
                        EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new  GpoImpedanceEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))));
            
        
                 events.Add(new EventDefinition(
                        "{A20F918A-19D2-4A39-9D21-4BC05BCFD989}",
                        EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoToneInEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))));
                 events.Add(new EventDefinition(
                        "{CC1DA122-F617-4333-B863-48E398767739}",
                        EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoToneOutEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))));
        }
        #endregion
        #region static EventDefinition AddModuleDependantEvents

        /// <summary>
        /// Returns modules dependants events.
        /// </summary>
        /// <param name="moduleIndex">The global module index.</param>
        /// <param name="events">The previously created collection of event definitions.</param>
        protected static void addModuleDependantEvents(int moduleIndex, List<EventDefinition> events)
        {


        }
        #endregion

        /// <summary>
        /// Watches one channel's LoadImpedanceAlarm on an OttoCanaliAmp. It evaluates to Error
        /// severity while the alarm reads true and None otherwise, and it reacts only to
        /// RemoteState changes.
        /// </summary>
        private class GpoImpedanceEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoImpedanceEventCondition(int channelGlobalIndex, TimeSpan activationDelay, TimeSpan deactivationDelay)
                : base(
                    target => target is OttoCanaliAmp,
                    (object target, out IRemoteComponent<bool> observable) =>
                    {
                        // channelGlobalIndex must be a valid index into the amp's GpioControllers;
                        // the selector reports success whenever it returns.
                        var gpoController = ((OttoCanaliAmp)target).GpioControllers[channelGlobalIndex];
                        observable = gpoController.LoadImpedanceAlarm;
                        return true;
                    },
                    (target, observable, property) => property.Equals("RemoteState"),
                    observable =>
                    {
                        // The cast relies on the alarm component's Container being a
                        // GpoController. The alarm and measured impedance come from RemoteState,
                        // and the limits come from EditableState.
                        var gpoController = (GpoController)observable.Container;
                        return new object[]
                        {
                            channelGlobalIndex + 1,
                            observable.RemoteState,
                            gpoController.LoadImpedance.RemoteState,
                            gpoController.LoadImpedenceMinimum.EditableState,
                            gpoController.LoadImpedenceMaximum.EditableState
                        };
                    },
                    snapshot =>
                    {
                        // Values[1] is the alarm flag only because of its place in the array built
                        // above; reordering that array breaks this cast. Values[0] is the
                        // one-based channel number, so global index 0 appears as 1.
                        var alarm = (bool)snapshot.Values[1];
                        return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, alarm, alarm ? Severity.Error : Severity.None);
                    },
                    activationDelay,
                    deactivationDelay)
            {
            }
        }
        /// <summary>
        /// Same pattern as GpoImpedanceEventCondition, watching ToneInVoltageAlarm and reporting
        /// the tone input voltage with its amplitude limits.
        /// </summary>
        private class GpoToneInEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoToneInEventCondition(int channelGlobalIndex, TimeSpan activationDelay, TimeSpan deactivationDelay)
                : base(
                    target => target is OttoCanaliAmp,
                    (object target, out IRemoteComponent<bool> observable) =>
                    {
                        var gpoController = ((OttoCanaliAmp)target).GpioControllers[channelGlobalIndex];
                        observable = gpoController.ToneInVoltageAlarm;
                        return true;
                    },
                    (target, observable, property) => property.Equals("RemoteState"),
                    observable =>
                    {
                        var gpoController = (GpoController)observable.Container;
                        return new object[]
                        {
                            channelGlobalIndex + 1,
                            observable.RemoteState,
                            gpoController.ToneInVoltage.RemoteState,
                            gpoController.ToneInputAmplitudeMinimum.EditableState,
                            gpoController.ToneInputAmplitudeMaximum.EditableState
                        };
                    },
                    snapshot =>
                    {
                        // Again the alarm flag at position 1 of the snapshot array above.
                        var alarm = (bool)snapshot.Values[1];
                        return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, alarm, alarm ? Severity.Error : Severity.None);
                    },
                    activationDelay,
                    deactivationDelay)
            {
            }
        }
        /// <summary>
        /// Same pattern again, for ToneOutVoltageAlarm with the tone output voltage and its
        /// amplitude limits.
        /// </summary>
        private class GpoToneOutEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoToneOutEventCondition(int channelGlobalIndex, TimeSpan activationDelay, TimeSpan deactivationDelay)
                : base(
                    target => target is OttoCanaliAmp,
                    (object target, out IRemoteComponent<bool> observable) =>
                    {
                        var gpoController = ((OttoCanaliAmp)target).GpioControllers[channelGlobalIndex];
                        observable = gpoController.ToneOutVoltageAlarm;
                        return true;
                    },
                    (target, observable, property) => property.Equals("RemoteState"),
                    observable =>
                    {
                        var gpoController = (GpoController)observable.Container;
                        return new object[]
                        {
                            channelGlobalIndex + 1,
                            observable.RemoteState,
                            gpoController.ToneOutVoltage.RemoteState,
                            gpoController.ToneOutputAmplitudeMinimum.EditableState,
                            gpoController.ToneOutputAmplitudeMaximum.EditableState
                        };
                    },
                    snapshot =>
                    {
                        var alarm = (bool)snapshot.Values[1];
                        return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, alarm, alarm ? Severity.Error : Severity.None);
                    },
                    activationDelay,
                    deactivationDelay)
            {
            }
        }
        #endregion
    }
}
