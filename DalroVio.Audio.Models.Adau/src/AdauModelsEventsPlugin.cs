/*
 * Builds and stores ADAU event definitions and hosts them in a plugin that provides no models.
 * GetEventDefinitions adds to a static shared list: one protection definition per channel and
 * three temperature definitions per module. On activation the plugin registers localization keys.
 * When configuration loads, it resets changed single-value declarations to the defaults created
 * earlier and refills the same static list from the built declarations. EventDeclarationCollection
 * keeps declarations in configuration and writes each XML item with its runtime type so it can be
 * read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Armonia.Common.Events;
using Armonia.Common.Events.Localization;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Declarations;
using DalroVio.Plugins;
using DalroVio.Xml.Serialization;

namespace DalroVio.Audio.Models.Adau
{
    [PluginInformation("bf55ed7b-ae92-4520-aa26-3dcc62d85af3", "Garsalin ADAU models events",
        typeof(EntityModelPlugin),
        Description = "Dummy plugin used provide events",
        Author = "Jordan Example", Version = "3.0.2.1", LoadPriority = 90,
        Signature =
            "D508AFF6D6E344DCB85D312D968231D6D94C9FCFDA3ED005DE68646CCF0961341D8E20947304D7AC1D112D11FF2B5B742795C7EF8E39CEB89DA8E44943F8377C7760724C44E4FAAA4C505D746E5646137E108884C1536BB3239DEDCFEC3B67D51AA9094180EF990C8F054F33783B743F8E6B79941194E6247CCA4F5CF680A267")]
    public partial class AdauModelsEventsPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Counts of channel and module indices already turned into definitions. They are static,
        /// so they persist across calls and instances, and GetEventDefinitions only appends indices
        /// past them.
        /// </summary>
        private static int alreadyCreatedChannels = 0;
        private static int alreadyCreatedModules = 0;


        /// <summary>
        /// One list shared by every instance: GetEventDefinitions appends to it, and
        /// OnConfigurationLoaded replaces its contents with the built declarations.
        /// </summary>
        protected static readonly List<EventDefinition> m_EventDefinitions = new();
        /// <summary>
        /// The collection OnCreateDefaultConfiguration creates, and the reference
        /// OnConfigurationLoaded compares each index against; it stays null if no default
        /// configuration was created.
        /// </summary>
        protected EventDeclarationCollection m_Declarations;

        /// <summary>
        /// Adds definitions only for indices not yet counted. For example, a first call with (2, 4)
        /// adds channels 0 to 7 and modules 0 and 1, giving 8 + 6 = 14 definitions. A later call
        /// with (3, 4) adds channels 8 to 11 and module 2, giving 21. A call with smaller counts
        /// adds nothing and returns everything built so far.
        /// </summary>
        public static IEnumerable<EventDefinition> GetEventDefinitions(int numberOfModules, int numberOfChannelsPerModule)
        {
            var combined = new List<EventDefinition>();
            if (alreadyCreatedChannels < numberOfModules * numberOfChannelsPerModule)
            {
                for (int channelGlobalIndex = alreadyCreatedChannels;
                     channelGlobalIndex < numberOfModules * numberOfChannelsPerModule;
                     channelGlobalIndex++)
                {
                    addChannelDependantEvents(channelGlobalIndex, m_EventDefinitions);
                    alreadyCreatedChannels++;
                }
            }

            for (var moduleIndex = alreadyCreatedModules; moduleIndex < numberOfModules; moduleIndex++)
            {
                addModuleDependantEvents(moduleIndex, m_EventDefinitions);
                alreadyCreatedModules++;
            }

            // The caller gets a read-only copy, so later additions to the static list do not show
            // up in an earlier result.
            combined.AddRange(m_EventDefinitions);
            return combined.AsReadOnly();
        }

        /// <summary>
        /// Appends one protection definition for a global channel index, which runs from zero
        /// across all modules. It passes spans of 1 and 10 seconds to the condition.
        /// </summary>
        protected static void addChannelDependantEvents(int channelGlobalIndex, List<EventDefinition> events)
        {
            //Protection
            events.Add(new EventDefinition("{13C014FF-D7B8-4030-9407-7A2670D58942}", EventGroupIdentifiers.Protection,
                new ProtectionChannelEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(10))));
        }

        /// <summary>
        /// Appends three definitions that share one ID and group and differ only in the temperature
        /// level watched: Warning, Limit and Critical.
        /// </summary>
        protected static void addModuleDependantEvents(int moduleIndex, List<EventDefinition> events)
        {
            events.Add(new EventDefinition("{D3711B1D-B169-49C9-873B-638496A5BD4F}",
                EventGroupIdentifiers.HighTemperature,
                new TemperatureModuleEventCondition(moduleIndex, TempValueEnum.Warning, TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(10))));
            events.Add(new EventDefinition("{D3711B1D-B169-49C9-873B-638496A5BD4F}",
                EventGroupIdentifiers.HighTemperature,
                new TemperatureModuleEventCondition(moduleIndex, TempValueEnum.Limit, TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(10))));
            events.Add(new EventDefinition("{D3711B1D-B169-49C9-873B-638496A5BD4F}",
                EventGroupIdentifiers.HighTemperature,
                new TemperatureModuleEventCondition(moduleIndex, TempValueEnum.Critical, TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(10))));
        }

        private partial class ProtectionChannelEventCondition : MultiValueObservableCondition<IRemoteComponent<ChannelProtection>>
        {
            /// <summary>
            /// Creates the per-observable token, tying this condition and the sentry to one remote
            /// protection component.
            /// </summary>
            protected override ObservableConditionToken<IRemoteComponent<ChannelProtection>> CreateObservableToken(
                Sentry sentry, IRemoteComponent<ChannelProtection> observable)
            {
                return new ProtectionChannelEventConditionToken(sentry, this, observable);
            }
        }

        /// <summary>
        /// Adds nothing to its base; it exists so the condition's factory returns a token typed for
        /// channel protection.
        /// </summary>
        private class ProtectionChannelEventConditionToken : ObservableConditionToken<IRemoteComponent<ChannelProtection>>
        {
            public ProtectionChannelEventConditionToken(Sentry sentry, ProtectionChannelEventCondition condition,
                IRemoteComponent<ChannelProtection> observable) : base(sentry, condition, observable)
            {
            }
        }

        private partial class TemperatureModuleEventCondition : MultiValueObservableCondition<IRemoteComponent<TempValueEnum>>
        {
            /// <summary>
            /// Same pattern as the protection condition, but for a remote temperature-level
            /// component.
            /// </summary>
            protected override ObservableConditionToken<IRemoteComponent<TempValueEnum>> CreateObservableToken(
                Sentry sentry, IRemoteComponent<TempValueEnum> observable)
            {
                return new TemperatureModuleEventConditionToken(sentry, this, observable);
            }
        }

        private class TemperatureModuleEventConditionToken : ObservableConditionToken<IRemoteComponent<TempValueEnum>>
        {
            public TemperatureModuleEventConditionToken(Sentry sentry, TemperatureModuleEventCondition condition,
                IRemoteComponent<TempValueEnum> observable) : base(sentry, condition, observable)
            {
            }
        }

        private partial class ImpedanceOutOfRangeChannelEventCondition : MultiValueObservableCondition<IRemoteComponent<double>>
        {
            /// <summary>
            /// Same pattern again, for a remote component carrying a double value.
            /// </summary>
            protected override ObservableConditionToken<IRemoteComponent<double>> CreateObservableToken(Sentry sentry,
                IRemoteComponent<double> observable)
            {
                return new ImpedanceOutOfRangeChannelEventConditionToken(sentry, this, observable);
            }
        }

        private class ImpedanceOutOfRangeChannelEventConditionToken : ObservableConditionToken<IRemoteComponent<double>>
        {
            public ImpedanceOutOfRangeChannelEventConditionToken(Sentry sentry,
                ImpedanceOutOfRangeChannelEventCondition condition, IRemoteComponent<double> observable) : base(sentry,
                condition, observable)
            {
            }
        }

        protected AdauModelsEventsPlugin(IEntityModelPluginHost host) : base(host)
        {
        }

        public override IEnumerable<IEntityModel> Models
        {
            // An empty iterator, so the host gets no entity models from this plugin.
            get { yield break; }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Maps the four event group identifiers to localization keys in
            // Helper.LocalizationSource.
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.HighTemperature, "EVENT_GROUP_ID_HighTemperature", Helper.LocalizationSource);
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.MainsLost, "EVENT_GROUP_ID_MainsLost", Helper.LocalizationSource);
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.Protection, "EVENT_GROUP_ID_Protection", Helper.LocalizationSource);
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.ImpedanceOutOfRange, "EVENT_GROUP_ID_Impedance", Helper.LocalizationSource);

            // Maps four event ID strings to their localization keys in the same source.
            LocalizationRegister.Events.Register("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}", "EVENT_ID_HighTemperature", Helper.LocalizationSource);
            LocalizationRegister.Events.Register("{5A944A4B-26FF-4e59-BC7B-1385B3C13723}", "EVENT_ID_MainsLost", Helper.LocalizationSource);
            LocalizationRegister.Events.Register("{13C014FF-D7B8-4030-9407-7A2670D58942}", "EVENT_ID_Protection", Helper.LocalizationSource);
            LocalizationRegister.Events.Register("{D984B223-87E5-402e-9565-F17A68C8602e}", "EVENT_ID_Impedance", Helper.LocalizationSource);
        }

        protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
        {
            // The same instance is stored both in the field and in the configuration, so until a
            // load replaces the field value, both refer to these defaults.
            m_Declarations = new EventDeclarationCollection();
            configuration.Fields["Declarations"] = m_Declarations;
        }

        protected override void OnConfigurationLoaded()
        {
            // If the field is missing or holds another type, nothing changes, including the static
            // definition list.
            if (Configuration.Fields.TryGetValue("Declarations", out var value))
            {
                if (value is EventDeclarationCollection declarations)
                {
                    // Loops over a snapshot because the body may assign into declarations by
                    // index. Only SingleValueMultiObservableEventDeclaration entries are compared
                    // with defaults.
                    foreach (EventDeclarationBase declaration in declarations.ToArray())
                    {
                        var sv = declaration as SingleValueMultiObservableEventDeclaration;
                        if (sv != null)
                        {
                            // IndexOf returns the first element that Equals this one, so with
                            // duplicate entries the earlier position is the one checked.
                            int index = declarations.IndexOf(declaration);
                            // A loaded index past the defaults built in OnCreateDefaultConfiguration
                            // has no default to compare with and is kept.
                            if (m_Declarations == null || index >= m_Declarations.Count)
                                continue;
                            EventDeclarationBase cached = m_Declarations[index];
                            // A loaded entry that differs from the default at the same position is
                            // replaced by the default instance.
                            if (!sv.Equals(cached))
                                declarations[index] = cached;
                        }
                    }

                    // Writes the possibly changed collection back so the configuration holds what
                    // the definitions are built from.
                    Configuration.Fields["Declarations"] = declarations;

                    // Replaces the whole static list, including anything GetEventDefinitions
                    // added. The counters are not reset, so later GetEventDefinitions calls only
                    // append indices beyond those already counted.
                    m_EventDefinitions.Clear();
                    m_EventDefinitions.AddRange(
                        declarations
                            .Select((declaration) => declaration.Build())
                            .Where((d) => d != null));
                }
            }
        }

        /// <summary>
        /// A list of declarations with custom XML: an Items element holding Item elements, each
        /// with a Type attribute that gives the declaration's assembly-qualified type.
        /// </summary>
        public class EventDeclarationCollection : List<EventDeclarationBase>, IXmlSerializable
        {
            public XmlSchema GetSchema()
            {
                // Returning null is the usual IXmlSerializable answer when no schema is supplied.
                return null;
            }

            public void ReadXml(XmlReader reader)
            {
                // Starts empty, so reading replaces any earlier contents rather than adding to
                // them.
                Clear();
                var doRead = false;

                do
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("Items"))
                        {
                            // Item elements are read only after Items has been seen; this flag
                            // records that.
                            doRead = true;

                            if (reader.IsEmptyElement)
                            {
                                // An empty Items element has no children and no end tag, so the
                                // wrapper is skipped and the list stays empty.
                                ReadPastWrapper(reader);
                                return;
                            }
                        }
                        else if (reader.Name.Equals("Item") && doRead && !reader.IsEmptyElement)
                        {
                            // Resolves the Type attribute and throws if it is missing or cannot be
                            // resolved. A type not derived from EventDeclarationBase is rejected
                            // before anything is deserialized.
                            var type = Type.GetType(reader["Type"], throwOnError: true);
                            if (!typeof(EventDeclarationBase).IsAssignableFrom(type))
                                throw new InvalidCastException(
                                    $"Type '{type.FullName}' is not an {nameof(EventDeclarationBase)}.");

                            // Steps into the Item content so the serializer starts at the nested
                            // declaration element that WriteXml wrote.
                            reader.Read();
                            reader.MoveToElement();
                            Add((EventDeclarationBase)XmlSerializerCache.Default.GetSerializer(type).Deserialize(reader));
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Items"))
                    {
                        // The Items end tag completes the list. Any remaining reads only move past
                        // the enclosing element.
                        ReadPastWrapper(reader);
                        return;
                    }
                } while (reader.Read());
            }

            /// <summary>
            /// Moves past the Items element and skips whitespace. If an end tag follows, it
            /// consumes it so the reader ends after the element that contains this collection, as
            /// XmlSerializer expects of ReadXml.
            /// </summary>
            private static void ReadPastWrapper(XmlReader reader)
            {
                reader.Read();
                reader.MoveToContent();
                if (reader.NodeType == XmlNodeType.EndElement)
                    reader.ReadEndElement();
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("Items");

                foreach (EventDeclarationBase declaration in this)
                {
                    writer.WriteStartElement("Item");
                    // The assembly-qualified name is what lets ReadXml's Type.GetType find the
                    // concrete type again.
                    writer.WriteAttributeString("Type", declaration.GetType().AssemblyQualifiedName);
                    // The serializer for the declaration's runtime type writes it as a child
                    // element of Item.
                    XmlSerializerCache.Default.GetSerializer(declaration.GetType()).Serialize(writer, declaration);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }
    }
}
