/*
 * Declares a plugin that supplies no models but provides event support. On activation it registers
 * localization keys for event groups and event identifiers. On each configuration load it rebuilds
 * a static list of event definitions, which GetEventDefinitions exposes read-only. The nested
 * HighTemperature and MainsLost classes hold static helpers that find a component and the entity
 * of a target, match property names, extract boxed values, and evaluate a snapshot of those values
 * into an active flag and a severity. EventDeclarationCollection lets a list of event declarations
 * of mixed runtime types round-trip through XML by recording each item's type name beside it.
 */
namespace DalroVio.Audio.Models
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;

  using DalroVio.Audio.Models.Components.Descriptors;
  using DalroVio.Audio.Models.Localization;
  using DalroVio.Entities;
  using DalroVio.Entities.Components;
  using DalroVio.Entities.Components.Generic;
  using DalroVio.Entities.Interfaces;
  using DalroVio.Events;
  using DalroVio.Events.Declarations;
  using DalroVio.Plugins;
  using DalroVio.Xml.Serialization;
  using Armonia.Common.Events;
  using Armonia.Common.Events.Localization;

  /// <summary>
  ///   Model plugin that provide events for this assembly.
  /// </summary>
  /// <remarks>
  ///   Since this plugin has no models there is no real need of this component and since no <see cref="IModelPluginHost" />
  ///   instances are provided this component must deliver all required infrastructure it self.
  ///   
  ///   The events provided by the plugin are located in a global list that is populated when the configuration is loaded.
  /// </remarks>
  [PluginInformation("1C1E6B8D-7C68-4788-9B93-683E9AABBB70", "Garsalin models events", typeof(EntityModelPlugin), 
    Signature = "07FE84BFBDE5C8B02CC8965087C04395FC9B9178CE8844F7621DF6F6296D629CFCAF59381D42AD6621482E05B1D495613EA8B609D6C68B636BE3FD3857F0E61745BE15D86960C3C0489B318F7FBE38833D7AD510B48D319973D1C8775B3D4068D28B849157945CAADE4C1538564D4D3083343EDB24DA3F70CBBF374CFD78CB18", 
    Version = "3.0.5.1", 
    Author = "Alex Example",
    Description = "Dummy plugin used provide events",
    LoadPriority = 90)]
  public partial class ModelsEventsPlugin : EntityModelPlugin
  {

    #region Nested Types

    /// <summary>
    ///   <see cref="EventDeclarationBase" /> <see cref="List{T}" /> that is <see cref="IXmlSerializable" />.
    /// </summary>
    public class EventDeclarationCollection : List<EventDeclarationBase>, IXmlSerializable
    {

      #region IXmlSerializable Members

      /// <see cref="IXmlSerializable.GetSchema" />
      public XmlSchema GetSchema()
      {
        // No schema is supplied; XmlSerializer calls ReadXml and WriteXml directly without one.
        return null;
      }

      /// <see cref="IXmlSerializable.ReadXml" />
      public void ReadXml(XmlReader reader)
      {
        // Clearing first makes a read replace the current contents rather than append to them.
        this.Clear();

        // Item elements count only after the Items wrapper has been entered, so an Item element
        // met before it is skipped.
        var foundItems = false;
        do
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            if (reader.Name.Equals("Items"))
            {
              foundItems = true;
              // WriteXml emits an empty collection as a self-closing Items element, which has no
              // end tag to wait for. The wrapper is therefore consumed here and reading stops with
              // the list empty.
              if (reader.IsEmptyElement)
              {
                // Returning here skips the end-tag check below, which could never match a
                // self-closing element.
                ReadPastWrapper(reader);
                return;
              }
            }
            else if (reader.Name.Equals("Item") && foundItems && !reader.IsEmptyElement)
            {
              // An empty Item carries no serialized declaration and is skipped. The Type attribute
              // holds the assembly-qualified name written by WriteXml. Passing true makes GetType
              // throw when that type cannot be loaded, instead of returning null.
              var eventType = Type.GetType(reader["Type"], true);
              // Steps past the Item start tag toward its child, which is the declaration's own
              // element that the type-specific serializer reads as its root.
              reader.Read();
              reader.MoveToElement();
              // The serializer comes from a shared cache keyed by the runtime type, so each
              // declaration type is read by its own serializer. The result must derive from
              // EventDeclarationBase, or the cast throws.
              var eventDeclaration = (EventDeclarationBase)XmlSerializerCache.Default.GetSerializer(eventType).Deserialize(reader);
              this.Add(eventDeclaration);
            }
          }
          // The loop stops at the closing "Items" tag and reads past the enclosing element's end
          // tag, so the caller goes on with whatever follows it.
          if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Items"))
          {
            foundItems = false;
            ReadPastWrapper(reader);
            break;
          }
        } while (reader.Read());
      }

      /// <summary>
      /// Moves off the Items node, whether that is its end tag or a self-closing tag, and skips
      /// whitespace. It then consumes the enclosing element's end tag if that comes next, which
      /// IXmlSerializable.ReadXml requires so the caller continues after the wrapper. If other
      /// content follows Items inside the wrapper, the reader is left on that content instead.
      /// </summary>
      private static void ReadPastWrapper(XmlReader reader)
      {
        reader.Read();
        // MoveToContent skips whitespace and comments so the end-tag test sees the next real node.
        reader.MoveToContent();
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          reader.ReadEndElement();
        }
      }

      /// <see cref="IXmlSerializable.WriteXml" />
      public void WriteXml(XmlWriter writer)
      {
        // The output has the shape Items, then one Item per declaration carrying a Type attribute,
        // then the declaration's own element. ReadXml walks exactly this shape, so renaming either
        // element name means changing both methods.
        writer.WriteStartElement("Items");
        foreach (var eventDeclaration in this)
        {
          writer.WriteStartElement("Item");
          // The runtime type is recorded, not the declared EventDeclarationBase, so subclasses are
          // read back as themselves.
          writer.WriteAttributeString("Type", eventDeclaration.GetType().AssemblyQualifiedName);
          // The same cached serializer lookup is used when reading, so writing and reading share
          // one serializer per type.
          XmlSerializerCache.Default.GetSerializer(eventDeclaration.GetType()).Serialize(writer, eventDeclaration);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }

      #endregion IXmlSerializable Members

    }

    private partial class HighTemperature : SingleValueMultiObservableCondition
    {

      #region Private Static Class Methods

      /// <summary>
      ///   Checks whether the target is an entity that holds components.
      /// </summary>
      private static bool IsTarget(object target)
      {
        return target is IEntity && target is IComponentContainer;
      }

      /// <summary>
      ///   Extracts the module temperature component of the target.
      /// </summary>
      private static bool TryExtractTemperature(object target, out INotifyPropertyChanged observable)
      {
        // Takes the first component of type IRemoteComponent<double> whose descriptor is the
        // module-temperature singleton. When there is none, observable is set to null and false is
        // returned.
        var temperature = ((IComponentContainer)target)
          .FindComponents<IRemoteComponent<double>>(c => c.StateDetails.Descriptor == ModuleTemperatureStateDescriptor.Instance)
          .FirstOrDefault();
        observable = temperature;
        return temperature != null;
      }

      /// <summary>
      ///   Extracts the target as a remoteable entity.
      /// </summary>
      private static bool TryExtractEntity(object target, out INotifyPropertyChanged observable)
      {
        // Any target that is not a RemoteableEntity yields null and false.
        var entity = target as RemoteableEntity;
        observable = entity;
        return entity != null;
      }

      /// <summary>
      /// Matches only the RemoteState property name, compared ordinally and case-sensitively.
      /// </summary>
      private static bool IsRemoteStateChange(object target, INotifyPropertyChanged observable, string propertyName)
      {
        return propertyName.Equals("RemoteState");
      }

      private static bool IsNoChange(object target, INotifyPropertyChanged observable, string propertyName)
      {
        return false;
      }

      private static bool IsLinkedChange(object target, INotifyPropertyChanged observable, string propertyName)
      {
        return propertyName.Equals("IsLinked");
      }

      /// <summary>
      /// The cast succeeds only for the kind of component TryExtractTemperature finds. Evaluate
      /// then unboxes the returned boxed double.
      /// </summary>
      private static object ExtractTemperature(INotifyPropertyChanged observable)
      {
        return ((IRemoteComponent<double>)observable).RemoteState;
      }

      /// <summary>
      /// Fixed at 70 for any observable. The d suffix matters: Evaluate unboxes with (double), and
      /// a boxed int would throw InvalidCastException.
      /// </summary>
      private static object ExtractThreshold(INotifyPropertyChanged observable)
      {
        return 70d;
      }

      /// <summary>
      /// A fixed release point below the 70 threshold, which gives Evaluate its hysteresis; it also
      /// needs the d suffix for unboxing.
      /// </summary>
      private static object ExtractReleaseThreshold(INotifyPropertyChanged observable)
      {
        return 65d;
      }

      private static object ExtractIsLinked(INotifyPropertyChanged observable)
      {
        return ((RemoteableEntity)observable).IsLinked;
      }

      /// <summary>
      ///   Evaluates the temperature against the threshold, keeping the event active until the release threshold is reached.
      /// </summary>
      private static SingleValueMultiObservableEvaluation Evaluate(SingleValueMultiObservableSnapshot snapshot)
      {
        // Values are read by position and must arrive as temperature, threshold, release threshold
        // and link flag, in that order. Each cast must match the boxed type its extractor returns.
        var temperature = (double)snapshot.Values[0];
        var threshold = (double)snapshot.Values[1];
        var releaseThreshold = (double)snapshot.Values[2];
        var isLinked = (bool)snapshot.Values[3];
        var isActive = snapshot.Token.IsActive;
        // While unlinked the temperature is not consulted, and the current active state is kept
        // unchanged together with its matching severity.
        if (isLinked)
        {
          bool active;
          // An inactive event needs a temperature strictly above 70 to activate, and an active one
          // stays on while the temperature is at or above 65. Example: 72 activates it, 66 keeps
          // it active, and 64 releases it. Exactly 70 never activates it from idle, and exactly 65
          // keeps an active event on.
          if (isActive)
          {
            active = temperature >= releaseThreshold;
          }
          else
          {
            active = temperature > threshold;
          }
          return new SingleValueMultiObservableEvaluation(snapshot, active, active ? Severity.Warning : Severity.None);
        }
        return new SingleValueMultiObservableEvaluation(snapshot, isActive, isActive ? Severity.Warning : Severity.None);
      }

      #endregion Private Static Class Methods

    }

    private partial class MainsLost : SingleValueMultiObservableCondition
    {

      #region Private Static Class Methods

      /// <summary>
      ///   Checks whether the target is an entity that holds components.
      /// </summary>
      private static bool IsTarget(object target)
      {
        return target is IEntity && target is IComponentContainer;
      }

      /// <summary>
      ///   Extracts the mains presence component of the target.
      /// </summary>
      private static bool TryExtractMainsPresence(object target, out INotifyPropertyChanged observable)
      {
        // Works like the temperature lookup: the first bool remote component with the
        // mains-presence descriptor, or null and false when none exists.
        var mainsPresence = ((IComponentContainer)target)
          .FindComponents<IRemoteComponent<bool>>(c => c.StateDetails.Descriptor == MainsPresenceStateDescriptor.Instance)
          .FirstOrDefault();
        observable = mainsPresence;
        return mainsPresence != null;
      }

      /// <summary>
      ///   Extracts the target as a remoteable entity.
      /// </summary>
      private static bool TryExtractEntity(object target, out INotifyPropertyChanged observable)
      {
        var entity = target as RemoteableEntity;
        observable = entity;
        return entity != null;
      }

      private static bool IsRemoteStateChange(object target, INotifyPropertyChanged observable, string propertyName)
      {
        return propertyName.Equals("RemoteState");
      }

      private static bool IsLinkedChange(object target, INotifyPropertyChanged observable, string propertyName)
      {
        return propertyName.Equals("IsLinked");
      }

      /// <summary>
      /// Matches only the IsLinkActive property name, ordinally.
      /// </summary>
      private static bool IsLinkActiveChange(object target, INotifyPropertyChanged observable, string propertyName)
      {
        return propertyName.Equals("IsLinkActive");
      }

      private static object ExtractMainsPresence(INotifyPropertyChanged observable)
      {
        return ((IRemoteComponent<bool>)observable).RemoteState;
      }

      private static object ExtractIsLinked(INotifyPropertyChanged observable)
      {
        return ((RemoteableEntity)observable).IsLinked;
      }

      private static object ExtractIsLinkActive(INotifyPropertyChanged observable)
      {
        return ((RemoteableEntity)observable).IsLinkActive;
      }

      /// <summary>
      ///   Evaluates the mains presence, raising the event only after the link has been active once.
      /// </summary>
      private static SingleValueMultiObservableEvaluation Evaluate(SingleValueMultiObservableSnapshot snapshot)
      {
        // Mains presence is inverted here, so a false RemoteState means mains lost.
        var mainsLost = !(bool)snapshot.Values[0];
        var isLinked = (bool)snapshot.Values[1];
        var isLinkActive = (bool)snapshot.Values[2];
        // This is read before the token is updated below. As a result, the snapshot in which the
        // link first becomes active cannot raise the event; only later snapshots can. A token
        // state that is null or not a bool counts as false.
        var wasLinkActive = snapshot.Token.State is bool state && state;
        var isActive = snapshot.Token.IsActive;
        if (isLinked && isLinkActive)
        {
          // Once set, the token state is never cleared in this method, so a later drop of the link
          // does not reset it.
          snapshot.Token.State = true;
        }
        // While linked, the active flag needs both an earlier active link and lost mains, but the
        // severity follows mainsLost alone. Example: the first snapshot that is linked,
        // link-active and without mains gives inactive with Warning; the next identical snapshot
        // gives active with Warning.
        if (isLinked)
        {
          return new SingleValueMultiObservableEvaluation(snapshot, wasLinkActive && mainsLost, mainsLost ? Severity.Warning : Severity.None);
        }
        // While unlinked, the previous active state is kept with its matching severity.
        return new SingleValueMultiObservableEvaluation(snapshot, isActive, isActive ? Severity.Warning : Severity.None);
      }

      #endregion Private Static Class Methods

    }
    #endregion Nested Types

    #region Instance Class Methods

    /// <summary>
    /// The list is static, so it is shared by all plugin instances. Every configuration load
    /// empties it before adding the definition, so repeated loads keep one copy.
    /// </summary>
    private static readonly List<EventDefinition> m_EventDefinitions = new List<EventDefinition>();

    #region Lifecycle Methods

    /// <see cref="IPluginSite.Initialize" />
    protected ModelsEventsPlugin(IEntityModelPluginHost host)
      : base(host)
    {
    }

    /// <see cref="IPluginSite.Activate" />
    protected override void OnActivate()
    {
      // Base activation runs first, and only then are the localization keys registered.
      base.OnActivate();

      // Register all ID's
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.GpoAlarmOutOfRange, "EVENT_GROUP_ID_GpoAlarm", Helper.LocalizationSource);
      // Several event IDs share one localization key, as these two GpoImpedance IDs do.
      LocalizationRegister.Events.Register("{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E1}", "EVENT_ID_GpoImpedance", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{6F0E1081-5E86-4CFF-8FA6-24E9502D78BC}", "EVENT_ID_GpoImpedance", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{A20F918A-19D2-4A39-9D21-4BC05BCFD988}", "EVENT_ID_GpoToneIn", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{A0F01D9D-B383-4C50-8634-B3DC623A0234}", "EVENT_ID_GpoToneIn", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{CC1DA122-F617-4333-B863-48E398767738}", "EVENT_ID_GpoToneOut", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{7783124E-3954-4049-B016-7D14E993A510}", "EVENT_ID_GpoToneOut", Helper.LocalizationSource);
      
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.HwFault, "EVENT_GROUP_HW_FAULT", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{92FD62AB-5C4A-47EF-A02C-64DDD7BDB927}", "EVENT_ID_HwFault", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{5B5A1DFF-0011-4CD2-8999-F2DAFF48A341}", "EVENT_ID_HwFaultOnChannel", Helper.LocalizationSource);

      LocalizationRegister.Events.Register("{071355E4-0D51-46CA-AEEC-AD9B76ABC96B}", "EVENT_ID_GpoLoadMonitorChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{65552872-3015-47E1-874D-B3ECD864524E}", "EVENT_ID_GpoLoadDetectChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{4C333379-8874-42D4-9423-253AC9A8723E}", "EVENT_ID_GpoPilotToneDetectChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{5E693655-841C-4FC3-97D8-497B927038B4}", "EVENT_ID_FanStatus", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{5340DCFA-E658-4FFD-8819-8246AF457A45}", "EVENT_ID_LowLoadProtectionChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{89690CD3-5D9F-42D5-8E0D-CC239ACE4574}", "EVENT_ID_PowerSupplyThermalLimit", Helper.LocalizationSource);

      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.PilotTone, "EVENT_GROUP_ID_PilotTone", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{72C83063-FC19-4461-8DB9-2416A0808B60}", "EVENT_ID_SourcePilotTone", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{C3414AA8-33FE-458E-9B7D-A05D5F0A7F56}", "EVENT_ID_MainsPhases", Helper.LocalizationSource);

      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.HighTemperature, "EVENT_GROUP_ID_HighTemperature", Helper.LocalizationSource);
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.MainsLost, "EVENT_GROUP_ID_MainsLost", Helper.LocalizationSource);
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.AES3Lost, "EVENT_GROUP_ID_AES3Lost", Helper.LocalizationSource);
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.Protection, "EVENT_GROUP_ID_Protection", Helper.LocalizationSource);
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.ImpedanceOutOfRange, "EVENT_GROUP_ID_Impedance", Helper.LocalizationSource);
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.ExcessiveDamping, "EVENT_GROUP_ID_ExcessiveDamping", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{D3711B1D-B169-49C9-873B-638496A5BD4F}", "EVENT_ID_GlobalHighTemperature", Helper.LocalizationSource);
      // This is the same ID that OnConfigurationLoaded uses for its high-temperature event
      // definition.
      LocalizationRegister.Events.Register("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}", "EVENT_ID_HighTemperature", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{5A944A4B-26FF-4e59-BC7B-1385B3C13723}", "EVENT_ID_MainsLost", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{DEF59820-56E9-446E-A7DB-27C49C34DF79}", "EVENT_ID_AES3Lost", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{13C014FF-D7B8-4030-9407-7A2670D58941}", "EVENT_ID_Protection", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{C6B75116-6299-44ac-92E7-A08FB4CBD853}", "EVENT_ID_Protection", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{D984B223-87E5-402e-9565-F17A68C8602F}", "EVENT_ID_Impedance", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{E5781742-4703-4c06-8940-224F0DF73AEB}", "EVENT_ID_Impedance", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{93B816CF-6C37-42E8-A9E1-7046BB4E97EC}", "EVENT_ID_HighTemperatureNotification", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{30845E48-4D9B-4BDA-8A43-6078657BA4FF}", "EVENT_ID_ExcessiveDampingChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{E190CAEC-D685-458A-9BB8-87EAB6247A79}", "EVENT_ID_PilotToneAlarmChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{055CAC14-B064-4813-8B26-692A7D3E5DAE}", "EVENT_ID_ImpedanceAlarmChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{402AE1EE-B755-48A2-8212-6E97341A0B46}", "EVENT_ID_ShortCircuitChX", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{877C043A-6DA2-4B22-A3D8-E34D3EF5CDFA}", "EVENT_ID_MainsFault", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{EB4954B3-36B6-45DE-A639-D9A795311687}", "EVENT_ID_MainsWarning", Helper.LocalizationSource);

      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.PowerRedundancy, "EVENT_GROUP_ID_PowerRedundancy", Helper.LocalizationSource);
      LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.EasySwap, "EVENT_GROUP_ID_EasySwap", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{FF985257-7F64-442F-B8C6-6E13CAE288B2}", "EVENT_ID_PowerRedundancyWarning", Helper.LocalizationSource);
      LocalizationRegister.Events.Register("{F77C7037-8174-46DB-8687-BF3652989C89}", "EVENT_ID_EasySwapBackupFailed", Helper.LocalizationSource);
    }

    /// <see cref="IEntityModelPluginHost.ConfigurationLoaded" />
    protected override void OnConfigurationLoaded()
    {
      // high temperature event
      m_EventDefinitions.Clear();
      // The identifier matches the one registered for localization in OnActivate, and the group is
      // the HighTemperature group registered there. The two TimeSpans are passed to the
      // HighTemperature constructor.
      m_EventDefinitions.Add(new EventDefinition("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}", EventGroupIdentifiers.HighTemperature,
        new HighTemperature(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(5))));
    }

    #endregion Lifecycle Methods

    #region Configuration Methods

    /// <summary>
    ///   Gets a read only <see cref="IEnumerable{T}" /> of <see cref="EventDefinition" />s that are provided by this plugin.
    /// </summary>
    /// <returns>A read only <see cref="IEnumerable{T}" /> of <see cref="EventDefinition" />s that are provided by this plugin.</returns>
    public static IEnumerable<EventDefinition> GetEventDefinitions()
    {
      // AsReadOnly wraps the live list without copying it. Callers therefore see the result of
      // later configuration loads, and they cannot add or remove definitions through the wrapper.
      return m_EventDefinitions.AsReadOnly();
    }

    #endregion Configuration Methods

    #endregion Instance Class Methods

    #region Instance Properties

    /// <see cref="IEntityModelPlugin.Models" />
    public override IEnumerable<IEntityModel> Models
    {
      get
      {
        // yield break produces an empty sequence, so this plugin contributes no models to its
        // host.
        yield break;
      }
    }

    #endregion Instance Properties

  }
}
