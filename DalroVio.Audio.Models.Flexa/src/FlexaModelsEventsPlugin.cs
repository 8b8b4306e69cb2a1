/*
 * Builds the event definitions for targets of type Flexa and keeps them in one static list. When
 * the configuration loads, the plugin empties that list and refills it with device-wide events,
 * then seven per-channel events for each of 16 global channel indices, then any events built from
 * declarations stored in the configuration. Each condition class gives its base condition parallel
 * delegates: a target filter, extractors that find remote components on the device, a
 * property-name filter, value extractors, and an evaluation that chooses the active state and
 * severity. Most channel conditions also carry a one-based channel number as an extra value.
 * Deactivation empties the list, and GetEventDefinitions exposes it read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Declarations;
using DalroVio.Plugins;
using DalroVio.Xml.Serialization;
using Armonia.Common.Events;
using Armonia.Common.Events.Localization;

namespace DalroVio.Audio.Models.Flexa
{
	/// <summary>
	/// Plugin metadata: an identifier, a display name, the base plugin type, a load priority of 90,
	/// and descriptive and signature properties. Nothing in this class reads these values.
	/// </summary>
	[PluginInformation("c39d30d3-1959-487a-9924-ef904de1f7d0", "Garsalin Flexa models events", typeof(EntityModelPlugin), Author = "John Doe", Description = "Dummy plugin used provide events", LoadPriority = 90, Signature = "9137C9003903C459C06E23E69EBD4DE426985562354912D7D5A9879E56F02ED6423E813A4ECAF57E7072D4A5FFC01FF18684F1596CE9794F6D1EC5532170926B572D7ADDD5200EDC7A56077CC568EA1E4BB67C6A4B742999139640791293EC190C7DF8A32B802819740A4A6228FACA3AAE0A0CC20B2D99471428D9539169CF16", Version = "3.0.4.2")]
	public class FlexaModelsEventsPlugin : EntityModelPlugin
	{
		/// <summary>
		/// Holds event declarations of mixed concrete types and serializes them so each item keeps
		/// its runtime type. The XML layout is an Items element that holds one Item element per
		/// entry. Each Item has a Type attribute and contains the item serialized as a child
		/// element. OnCreateDefaultConfiguration and OnConfigurationLoaded store this collection
		/// under the "Declarations" configuration field.
		/// </summary>
		public class EventDeclarationCollection : List<EventDeclarationBase>, IXmlSerializable
		{
			/// <summary>
			/// No schema is provided. Returning null is the usual IXmlSerializable answer when
			/// serialization is fully custom.
			/// </summary>
			public XmlSchema GetSchema()
			{
				return null;
			}

			/// <summary>
			/// Scans nodes one at a time instead of using ReadStartElement. The reader may start on
			/// the outer element that the surrounding serializer wrapped around Items, not on Items
			/// itself, and the loop has to move past that wrapper without mistaking it for content.
			/// </summary>
			public void ReadXml(XmlReader reader)
			{
				// Reading always replaces the contents. Items whose element is empty are skipped,
				// and an empty <Items/> yields an empty collection.
				Clear();
				// Stays false until the Items start tag is seen, so an Item element met earlier,
				// for example inside unrelated outer content, is not deserialized.
				bool itemsStarted = false;
				// The loop ends in three ways: at an empty Items element, at the Items end
				// element, or when Read reports end of input. The collection keeps whatever was
				// added before the loop ended.
				while (true)
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						// "Item" elements are honored only after the "Items" start element has
						// been seen. Reading stops at the matching end element or at the end of
						// input.
						if (reader.Name.Equals("Items"))
						{
							itemsStarted = true;
							// An empty Items element has no separate end tag, so the wrapper must
							// be consumed here. The EndElement branch below would never match it,
							// and the loop would keep reading into sibling content.
							if (reader.IsEmptyElement)
							{
								ReadPastWrapper(reader);
								break;
							}
						}
						else if (reader.Name.Equals("Item") && itemsStarted && !reader.IsEmptyElement)
						{
							// The concrete type comes from the assembly-qualified "Type" attribute
							// written by WriteXml. An unresolvable name throws instead of silently
							// dropping the item.
							Type type = Type.GetType(reader["Type"], throwOnError: true);
							// This advances from the Item wrapper to its child, which is the
							// element the type-specific serializer expects.
							reader.Read();
							// MoveToElement returns the reader to the element node if it is
							// sitting on one of that element's attributes.
							reader.MoveToElement();
							// The serializer comes from a shared cache keyed by the resolved type.
							// Deserialize consumes the child element, and the Read at the bottom
							// of the loop then moves on from wherever Deserialize left the reader.
							EventDeclarationBase item = (EventDeclarationBase)XmlSerializerCache.Default.GetSerializer(type).Deserialize(reader);
							// Items are appended in document order, which is also the order
							// WriteXml writes them. OnConfigurationLoaded depends on this order
							// because it matches declarations by list position.
							Add(item);
						}
					}
					else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Items"))
					{
						ReadPastWrapper(reader);
						break;
					}
					// Read returns false at end of input, so a document that never closes Items
					// still ends the loop without an exception.
					if (!reader.Read())
					{
						break;
					}
				}
			}

			/// <summary>
			/// Follows the IXmlSerializable contract, which requires ReadXml to consume the wrapper
			/// element the outer serializer placed around the content. It steps past the current
			/// Items node and skips to content. If that content is an end element, which should be
			/// the wrapper's end tag, it consumes it, so the caller resumes at the next sibling.
			/// </summary>
			private static void ReadPastWrapper(XmlReader reader)
			{
				reader.Read();
				// MoveToContent skips whitespace, comments and processing instructions. Without
				// it, formatted XML would leave the reader on a whitespace node and the
				// end-element check below would fail.
				reader.MoveToContent();
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					reader.ReadEndElement();
				}
			}

			/// <summary>
			/// Writes the same layout that ReadXml expects. An empty collection produces an Items
			/// element with no content. XmlWriter writes that in short form, which is why ReadXml
			/// checks IsEmptyElement.
			/// </summary>
			public void WriteXml(XmlWriter writer)
			{
				writer.WriteStartElement("Items");
				foreach (EventDeclarationBase item in this)
				{
					writer.WriteStartElement("Item");
					// The runtime type is written so that ReadXml can pick the matching serializer
					// for each heterogeneous entry.
					writer.WriteAttributeString("Type", item.GetType().AssemblyQualifiedName);
					// The item is written as its own element inside Item, using the serializer for
					// its runtime type rather than for EventDeclarationBase. ReadXml resolves the
					// same type from the attribute to read it back.
					XmlSerializerCache.Default.GetSerializer(item.GetType()).Serialize(writer, item);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// The evaluation produced by sourcePilotToneEventCondition. It holds the base single-value
		/// result and puts a one-based channel number in front of the data it reports.
		/// </summary>
		private class sourcePilotToneEvaluation : SingleValueObservableEvaluation<IRemoteComponent<bool>, bool>
		{
			/// <summary>
			/// The zero-based global index of the source selector line. It is the same index the
			/// condition used to find the line, and it is converted to one-based only in GetData.
			/// </summary>
			private readonly int m_sourceIndex;

			public sourcePilotToneEvaluation(int sourceIndex, SingleValueObservableSnapshot<IRemoteComponent<bool>, bool> snapshot, bool isActiveRaw, Severity severity)
				: base(snapshot, isActiveRaw, severity)
			{
				m_sourceIndex = sourceIndex;
			}

			/// <summary>
			/// The returned array is always exactly one element longer than the base data. Element
			/// 0 is the channel number, and the base values follow in their original order.
			/// </summary>
			public override object[] GetData()
			{
				object[] baseData = base.GetData();
				object[] data = new object[baseData.Length + 1];
				// The one-based source index is prepended ahead of the base data. For example,
				// source index 2 with base data [true] yields [3, true].
				data[0] = m_sourceIndex + 1;
				Array.Copy(baseData, 0, data, 1, baseData.Length);
				return data;
			}
		}

		/// <summary>
		/// A per-channel condition for Flexa targets that watches the HasPilotToneAlarm component
		/// of one source selector line. The event's value is that component's boolean RemoteState,
		/// and the value itself is used as the active flag, always at Error severity. Only changes
		/// to the "RemoteState" property lead to re-evaluation. Activation and clear delays come
		/// from addChannelDependantEvents, which uses one second for both.
		/// </summary>
		private class sourcePilotToneEventCondition : SingleValueObservableCondition<IRemoteComponent<bool>, bool>
		{
			public sourcePilotToneEventCondition(int channelGlobalIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, delegate(object target, out IRemoteComponent<bool> observable)
				{
					// The source selector line is matched by its global index. If no line has that
					// index, or the line has no pilot-tone alarm component, extraction fails and
					// the event does not bind for this target.
					SourceSelectorSignalProcessingLine line = ((Flexa)target).InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().FirstOrDefault((SourceSelectorSignalProcessingLine x) => x.GlobalIndex == channelGlobalIndex);
					if (line == null)
					{
						observable = null;
						return false;
					}
					// The component can be null on lines that have no pilot-tone alarm. The return
					// value below passes that case on as a failed extraction.
					observable = line.SourceSelector.HasPilotToneAlarm;
					return observable != null;
				}, (object _, IRemoteComponent<bool> _, string property) => property.Equals("RemoteState"), (IRemoteComponent<bool> observable) => observable.RemoteState, (SingleValueObservableSnapshot<IRemoteComponent<bool>, bool> snapshot) => new sourcePilotToneEvaluation(channelGlobalIndex, snapshot, snapshot.Value, Severity.Error), activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A per-channel condition that watches IsDampingUnstable on the way whose GlobalIndex
		/// equals channelIndex. The value array is built fresh on each read as [channelIndex + 1,
		/// state]. For example, channel index 0 with unstable damping gives [1, true], which is
		/// active at Error severity. A missing way, or a way without this component, leaves
		/// observable null, and extraction returns false.
		/// </summary>
		private class excessiveDampingEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
		{
			public excessiveDampingEventCondition(int channelIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, delegate(object target, out IRemoteComponent<bool> observable)
				{
					// FirstOrDefault returns the first way with a matching GlobalIndex. If several
					// ways share an index, only the first is observed.
					Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
					observable = way?.IsDampingUnstable;
					// The channel number is carried in the value array. Values[1] holds the
					// damping state, so the evaluation reads index 1.
					return observable != null;
				}, (object _, IRemoteComponent<bool> _, string property) => property.Equals("RemoteState"), (IRemoteComponent<bool> observable) => new object[] { channelIndex + 1, observable.RemoteState }, (MultiValueObservableSnapshot<IRemoteComponent<bool>> snapshot) => new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, (bool)snapshot.Values[1], Severity.Error), activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A device-wide condition over the power supply's MainsStatus, reduced to a boolean. It is
		/// active at Error severity for under-voltage, over-voltage, failure or frequency out of
		/// range. InvertedPhase is not counted here; mainsWarningEventCondition reports it as a
		/// Warning. OnConfigurationLoaded gives this condition no activation delay and a
		/// three-second clear delay.
		/// </summary>
		private class mainsFaultEventCondition : SingleValueObservableCondition<IRemoteComponent<MainsStatus>, bool>
		{
			public mainsFaultEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, delegate(object target, out IRemoteComponent<MainsStatus> observable)
				{
					PowerSupply powerSupply;
					// tryGetPowerSupply fails for a null target or a device without a power
					// supply. In both cases observable is null and the event is not bound.
					if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
					{
						observable = null;
						return false;
					}
					observable = powerSupply.MainsStatus;
					return true;
				}, (object _, IRemoteComponent<MainsStatus> _, string property) => property.Equals("RemoteState"), delegate(IRemoteComponent<MainsStatus> observable)
				{
					MainsStatus remoteState = observable.RemoteState;
					// Missing is excluded here because mainsMissingEventCondition reports it as a
					// separate event in the same group.
					return remoteState == MainsStatus.UnderVoltage || remoteState == MainsStatus.OverVoltage || remoteState == MainsStatus.Failure || remoteState == MainsStatus.FrequencyOutOfRange;
				}, (SingleValueObservableSnapshot<IRemoteComponent<MainsStatus>, bool> snapshot) => new SingleValueObservableEvaluation<IRemoteComponent<MainsStatus>, bool>(snapshot, snapshot.Value, Severity.Error), activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// Active only when MainsStatus is Missing, at Error severity. It shares the MainsLost
		/// group with the fault and warning conditions, and the three observe the same MainsStatus
		/// component, so at most one of Missing and the fault states can be true at a time.
		/// </summary>
		private class mainsMissingEventCondition : SingleValueObservableCondition<IRemoteComponent<MainsStatus>, bool>
		{
			public mainsMissingEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, delegate(object target, out IRemoteComponent<MainsStatus> observable)
				{
					PowerSupply powerSupply;
					if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
					{
						observable = null;
						return false;
					}
					observable = powerSupply.MainsStatus;
					return true;
				}, (object _, IRemoteComponent<MainsStatus> _, string property) => property.Equals("RemoteState"), (IRemoteComponent<MainsStatus> observable) => observable.RemoteState == MainsStatus.Missing, (SingleValueObservableSnapshot<IRemoteComponent<MainsStatus>, bool> snapshot) => new SingleValueObservableEvaluation<IRemoteComponent<MainsStatus>, bool>(snapshot, snapshot.Value, Severity.Error), activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// Adapts a list of boolean remote components into one INotifyPropertyChanged source with a
		/// RemoteState property, so the multi-observable temperature condition can treat several
		/// components as one slot. The merger attaches its own handlers to the components it is
		/// given and removes them only when disposed.
		/// </summary>
		private class remoteComponentOrMerger : DisposablePropertyChangedBase
		{
			/// <summary>
			/// The list reference passed in is stored as is. Recomputation and unsubscription both
			/// walk this same list, so each sees the same set of components.
			/// </summary>
			private readonly IReadOnlyList<IRemoteComponent<bool>> m_components;

			/// <summary>
			/// Holds the cached OR result. The constructor sets it directly, and after that it
			/// changes only through the private setter.
			/// </summary>
			private bool m_remoteState;

			public bool RemoteState
			{
				get
				{
					return m_remoteState;
				}
				private set
				{
					// Notification is raised only on an actual change, so repeated updates from
					// components that leave the OR result unchanged stay silent.
					if (m_remoteState != value)
					{
						m_remoteState = value;
						OnPropertyChanged("RemoteState");
					}
				}
			}

			/// <summary>
			/// This OR-combines several boolean remote states into one observable RemoteState. The
			/// initial value is computed without raising PropertyChanged. An empty list always
			/// yields false.
			/// </summary>
			public remoteComponentOrMerger(IReadOnlyList<IRemoteComponent<bool>> components)
			{
				foreach (IRemoteComponent<bool> component in components)
				{
					// Handlers are attached before the initial Any() is taken, so a change
					// arriving in between still recomputes the state.
					component.PropertyChanged += remoteComponent_PropertyChanged;
				}
				m_components = components;
				m_remoteState = m_components.Any((IRemoteComponent<bool> x) => x.RemoteState);
			}

			/// <summary>
			/// One handler is shared by every component in the list. Notifications for properties
			/// other than "RemoteState" are ignored.
			/// </summary>
			private void remoteComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == "RemoteState")
				{
					// The whole state is recomputed from all components rather than taken from the
					// sender. This keeps the result correct when one component clears while
					// another is still set.
					RemoteState = m_components.Any((IRemoteComponent<bool> x) => x.RemoteState);
				}
			}

			protected override void DisposeManagedResources()
			{
				// Each handler is detached here. Without this, the remote components would keep
				// the merger reachable and keep calling it.
				foreach (IRemoteComponent<bool> component in m_components)
				{
					component.PropertyChanged -= remoteComponent_PropertyChanged;
				}
				base.DisposeManagedResources();
			}
		}

		/// <summary>
		/// A device-wide condition with seven slots. The extractor, property-filter and value
		/// arrays are indexed in parallel. Slot 0 is high over-temperature, 1 is the power-supply
		/// temperature alarm, 2 is power-supply status equal to Fault, 3 is the Digi temperature
		/// alarm, 4 is the merged way temperature and thermal-protection state, 5 is moderate
		/// over-temperature, and 6 is the merged SOA thermal state. Slots 0–2 and 5 need a power
		/// supply and slot 3 needs a Digi; each extractor reports its own failure.
		/// </summary>
		private class temperatureEventCondition : SingleValueMultiObservableCondition
		{
			public temperatureEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[7]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						// The component is returned as INotifyPropertyChanged. The matching value
						// extractor casts it back to IRemoteComponent<bool>, so that cast must
						// agree with the component's actual type.
						observable = powerSupply.HighOverTemperatureAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.TempAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						// This component carries a PowerSupplyStatus, not a bool. Its value
						// extractor turns it into a boolean by comparing it with Fault, so any
						// other status counts as clear.
						observable = powerSupply.Status;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Digi digi;
						if (!FlexaModelsEventsPlugin.tryGetDigi(target, out digi))
						{
							observable = null;
							return false;
						}
						// Slot 3 is the only slot that depends on the Digi. A device without a
						// Digi fails this extractor even when a power supply is present.
						observable = digi.TempAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						// This builds one fresh merger over every way's TemperatureAlarm and
						// ThermalProtection, so an alarm on any channel counts. With no ways the
						// list is empty and the merged state stays false.
						Flexa flexa = (Flexa)target;
						List<IRemoteComponent<bool>> list = new List<IRemoteComponent<bool>>();
						foreach (Way way in flexa.Ways)
						{
							list.Add(way.TemperatureAlarm);
							list.Add(way.ThermalProtection);
						}
						// The merger subscribes to every listed component in its constructor and
						// only unsubscribes when it is disposed.
						observable = new remoteComponentOrMerger(list);
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.ModerateOverTemperatureAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Flexa flexa = (Flexa)target;
						// A second, separate merger is built here over each way's SoaThermalAlarm
						// only. Keeping it apart from slot 4 lets the SOA alarm lead to a Warning
						// instead of an Error. A new merger is created every time this extractor
						// runs.
						List<IRemoteComponent<bool>> list = new List<IRemoteComponent<bool>>();
						foreach (Way way in flexa.Ways)
						{
							list.Add(way.SoaThermalAlarm);
						}
						observable = new remoteComponentOrMerger(list);
						return true;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[7]
				{
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[7]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<PowerSupplyStatus>)observable).RemoteState == PowerSupplyStatus.Fault,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((remoteComponentOrMerger)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((remoteComponentOrMerger)observable).RemoteState
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					// Worked cases: values [false, false, false, false, false, true, false] give
					// an active Warning. [false, false, true, false, false, true, true] gives an
					// active Error, because slot 2 comes first. All seven false gives inactive
					// with Severity.None.
					ReadOnlyCollection<object> values = snapshot.Values;
					// This is a two-tier decision. Any of sources 0 to 4 raises an Error. Only
					// when all five are clear can sources 5 (moderate over-temperature) and 6 (the
					// SOA thermal merge) raise a Warning. The indices must stay aligned with the
					// order of the three arrays above.
					return ((bool)values[0] || (bool)values[1] || (bool)values[2] || (bool)values[3] || (bool)values[4]) ? new SingleValueMultiObservableEvaluation(snapshot, true, Severity.Error) : (((bool)values[5] || (bool)values[6]) ? new SingleValueMultiObservableEvaluation(snapshot, true, Severity.Warning) : new SingleValueMultiObservableEvaluation(snapshot, false, Severity.None));
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A per-channel condition with three slots. Slot 0 carries the channel number, slot 1
		/// reads IsOutOfBound from the way's LoadMonitor block, and slot 2 reads IsOutOfBound from
		/// its PilotTone block. It is active when either block is out of bounds, always at Error
		/// severity, and belongs to the PilotTone group.
		/// </summary>
		private class outPilotToneChannelEventCondition : SingleValueMultiObservableCondition
		{
			public outPilotToneChannelEventCondition(int channelIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[3]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						// Slot 0 is a constant carrier for the channel index. It is an unbound
						// component set once here and never changed afterwards. Its extractor adds
						// 1, so the reported channel is one-based: index 0 is shown as channel 1.
						observable = new RemoteComponent<int>(null, StateDetails<int>.Unbound);
						((RemoteComponent<int>)observable).UpdateRemoteState(channelIndex);
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						// The way is looked up again in each extractor, so every slot resolves
						// independently against the same GlobalIndex.
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							SimplePilotToneBlock simplePilotToneBlock = way.LoadMonitor;
							observable = simplePilotToneBlock?.IsOutOfBound;
							// If the LoadMonitor block or its component is absent but the root
							// entity's model implements ISupportDiagnosticVoltageMonitor, a new
							// component holding false is created. Nothing updates it, so the slot
							// binds and always reads false.
							if (observable == null && way.RootEntity.Model is ISupportDiagnosticVoltageMonitor)
							{
								observable = new RemoteComponent<bool>(way, new StateDetails<bool>(false));
							}
							// If there is no block component and the model does not implement the
							// interface, observable stays null and this extractor returns false.
							return observable != null;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							SimplePilotToneBlock simplePilotToneBlock = way.PilotTone;
							observable = simplePilotToneBlock?.IsOutOfBound;
							// Mirrors slot 1 for the PilotTone block. Here the fallback component
							// holding false depends on ISupportDiagnosticLoadMonitor instead.
							if (observable == null && way.RootEntity.Model is ISupportDiagnosticLoadMonitor)
							{
								observable = new RemoteComponent<bool>(way, new StateDetails<bool>(false));
							}
							return observable != null;
						}
						observable = null;
						return false;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[3]
				{
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[3]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<int>)observable).RemoteState + 1,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					// Slot 0 only carries the channel number, so the active state comes from slots
					// 1 and 2 alone.
					bool isActive = (bool)snapshot.Values[1] || (bool)snapshot.Values[2];
					return new SingleValueMultiObservableEvaluation(snapshot, isActive, Severity.Error);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A per-channel condition with two slots: the channel number, and IsOutOfBound of the
		/// way's LoadDetect block. The active state equals that one boolean, always at Error
		/// severity, in the ImpedanceOutOfRange group.
		/// </summary>
		private class outNominalImpedanceChannelEventCondition : SingleValueMultiObservableCondition
		{
			public outNominalImpedanceChannelEventCondition(int channelIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[2]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						// A new unbound component holding the channel index is created for each
						// extraction. The value extractor adds 1, so for example index 3 is
						// reported as channel 4.
						observable = new RemoteComponent<int>(null, StateDetails<int>.Unbound);
						((RemoteComponent<int>)observable).UpdateRemoteState(channelIndex);
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							// A way with no load-detect block fails extraction, so the impedance
							// event does not bind for that channel.
							observable = way.LoadDetect?.IsOutOfBound;
							return observable != null;
						}
						observable = null;
						return false;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[2]
				{
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[2]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<int>)observable).RemoteState + 1,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					bool isActive = (bool)snapshot.Values[1];
					return new SingleValueMultiObservableEvaluation(snapshot, isActive, Severity.Error);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A per-channel condition with three slots: the channel number, LowLoadProtection, and
		/// MuteAlarmCode. It is active at Error severity when low-load protection is set or the
		/// mute code has the ShortCircuit flag. For example, a code with ShortCircuit plus other
		/// flags and low-load false is still active. It shares the Protection group with
		/// protectionChannelEventCondition.
		/// </summary>
		private class shortCircuitChannelEventCondition : SingleValueMultiObservableCondition
		{
			public shortCircuitChannelEventCondition(int channelIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[3]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						observable = new RemoteComponent<int>(null, StateDetails<int>.Unbound);
						((RemoteComponent<int>)observable).UpdateRemoteState(channelIndex);
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						// The short-circuit state is the low-load protection flag ORed with the
						// ShortCircuit bit of the mute code.
						if (way != null)
						{
							observable = way.LowLoadProtection;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							// The same MuteAlarmCode component is also watched by
							// protectionChannelEventCondition and hwFaultChannelEventCondition.
							// This condition tests only the ShortCircuit flag, while the
							// protection condition counts any non-zero code.
							observable = way.MuteAlarmCode;
							return true;
						}
						observable = null;
						return false;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[3]
				{
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[3]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<int>)observable).RemoteState + 1,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<MuteCode>)observable).RemoteState.HasFlag(MuteCode.ShortCircuit)
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					ReadOnlyCollection<object> values = snapshot.Values;
					return new SingleValueMultiObservableEvaluation(snapshot, (bool)values[1] || (bool)values[2], Severity.Error);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A per-channel condition with 14 slots. Slot 0 is the channel number. Slots 1–7 are
		/// mostly per-way alarms: other alarm, any mute code, generic hardware fault, auxiliary
		/// current, rail voltage, unrecoverable protection and low-load protection. Slots 8–13 are
		/// power-supply states. Slot 3 and slots 8–13 read device-wide components, so one
		/// device-level fault activates this event on every channel where it is bound.
		/// </summary>
		private class protectionChannelEventCondition : SingleValueMultiObservableCondition
		{
			public protectionChannelEventCondition(int channelIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[14]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						observable = new RemoteComponent<int>(null, StateDetails<int>.Unbound);
						((RemoteComponent<int>)observable).UpdateRemoteState(channelIndex);
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							observable = way.OtherAlarm;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							observable = way.MuteAlarmCode;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Flexa flexa = (Flexa)target;
						// GenericHwFault belongs to the device, not to the way. If it is null,
						// extraction returns false.
						observable = flexa.GenericHwFault;
						return observable != null;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							IRemoteComponent<bool> iAuxAlarm = way.IAuxAlarm;
							observable = iAuxAlarm;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							IRemoteComponent<bool> vRailAlarm = way.VRailAlarm;
							observable = vRailAlarm;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							observable = way.ProtectionUnrecoverable;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							observable = way.LowLoadProtection;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.AdConverterAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.DaConverterAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.VAuxAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.FanStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.MainsStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.Status;
						return true;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[14]
				{
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState"),
					(object _, INotifyPropertyChanged _, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[14]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<int>)observable).RemoteState + 1,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<MuteCode>)observable).RemoteState != 0,
					delegate(INotifyPropertyChanged observable)
					{
						// The owning entity is found through the component's container root. A
						// null container makes entity null, and the existing rule then lets the
						// fault count.
						IComponentContainer container = ((DalroVio.Entities.Components.IComponent)observable).Container;
						IEntity entity = container?.RootElement() as IEntity;
						// A generic hardware fault counts toward channel protection unless the
						// owning entity's model opts out. When no owning entity is found, the
						// fault still counts.
						return (entity == null || !(entity.Model is IExcludeGenericHwFaultFromChannelProtection)) && ((IRemoteComponent<bool>)observable).RemoteState;
					},
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					delegate(INotifyPropertyChanged observable)
					{
						IComponentContainer container = ((DalroVio.Entities.Components.IComponent)observable).Container;
						IEntity entity = container?.RootElement() as IEntity;
						// A fan fault counts unless the model opts out. With no entity it counts.
						// Only the Fault and Stopped states trip it.
						bool isFault = !(entity != null && entity.Model is IExcludeFanFaultFromChannelProtection);
						if (isFault)
						{
							FanStatus fanStatus = ((IRemoteComponent<FanStatus>)observable).RemoteState;
							isFault = fanStatus == FanStatus.Fault || fanStatus == FanStatus.Stopped;
						}
						return isFault;
					},
					delegate(INotifyPropertyChanged observable)
					{
						// The fan-status slot above and this mains slot are the only ones here
						// whose booleans come from enum comparisons rather than from a boolean
						// RemoteState.
						MainsStatus mainsStatus = ((IRemoteComponent<MainsStatus>)observable).RemoteState;
						// Unlike mainsFaultEventCondition, Failure (and Missing) are left out
						// here, so only voltage and frequency deviations drive channel protection.
						return mainsStatus == MainsStatus.UnderVoltage || mainsStatus == MainsStatus.OverVoltage || mainsStatus == MainsStatus.FrequencyOutOfRange;
					},
					(INotifyPropertyChanged observable) => ((IRemoteComponent<PowerSupplyStatus>)observable).RemoteState == PowerSupplyStatus.Fault
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					ReadOnlyCollection<object> values = snapshot.Values;
					// Slot 0 (the channel number) is excluded. All thirteen remaining sources are
					// ORed and always reported at Error severity.
					bool isActive = (bool)values[1] || (bool)values[2] || (bool)values[3] || (bool)values[4] || (bool)values[5] || (bool)values[6] || (bool)values[7] || (bool)values[8] || (bool)values[9] || (bool)values[10] || (bool)values[11] || (bool)values[12] || (bool)values[13];
					return new SingleValueMultiObservableEvaluation(snapshot, isActive, Severity.Error);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A device-wide condition over three booleans from the HarmonicaBlock: enabled, present
		/// and update-enabled. For example, enabled true, present false and update false gives an
		/// active Error. Setting present to true makes it inactive. Its event identifier matches
		/// one of the localization keys registered in OnActivate.
		/// </summary>
		private class harmonicaDetectionEventCondition : SingleValueMultiObservableCondition
		{
			public harmonicaDetectionEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[3]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						HarmonicaBlock harmonica;
						if (!FlexaModelsEventsPlugin.tryGetHarmonica(target, out harmonica))
						{
							observable = null;
							return false;
						}
						observable = harmonica.IsEnabled;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						HarmonicaBlock harmonica;
						if (!FlexaModelsEventsPlugin.tryGetHarmonica(target, out harmonica))
						{
							observable = null;
							return false;
						}
						observable = harmonica.IsPresent;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						HarmonicaBlock harmonica;
						if (!FlexaModelsEventsPlugin.tryGetHarmonica(target, out harmonica))
						{
							observable = null;
							return false;
						}
						observable = harmonica.IsUpdateEnabled;
						return true;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[3]
				{
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[3]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					ReadOnlyCollection<object> values = snapshot.Values;
					bool isActive;
					Severity severity;
					// Active only when harmonica detection is enabled, no harmonica is present,
					// and updating is not enabled. Any other combination reports inactive with
					// Severity.None.
					if ((bool)values[0] && !(bool)values[1] && !(bool)values[2])
					{
						isActive = true;
						severity = Severity.Error;
					}
					else
					{
						isActive = false;
						severity = Severity.None;
					}
					return new SingleValueMultiObservableEvaluation(snapshot, isActive, severity);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A per-channel condition with five slots: the channel number, the auxiliary current
		/// alarm, the rail voltage alarm, unrecoverable protection, and the mute code. For the mute
		/// code, only bits inside the fixed mask count, whereas protectionChannelEventCondition
		/// counts any non-zero code. The result is Error severity in the HwFault group.
		/// </summary>
		private class hwFaultChannelEventCondition : SingleValueMultiObservableCondition
		{
			public hwFaultChannelEventCondition(int channelIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[5]
				{
					delegate(object b, out INotifyPropertyChanged observable)
					{
						observable = new RemoteComponent<int>(null, StateDetails<int>.Unbound);
						((RemoteComponent<int>)observable).UpdateRemoteState(channelIndex);
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							IRemoteComponent<bool> iAuxAlarm = way.IAuxAlarm;
							observable = iAuxAlarm;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							IRemoteComponent<bool> iAuxAlarm = way.VRailAlarm;
							observable = iAuxAlarm;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							observable = way.ProtectionUnrecoverable;
							return true;
						}
						observable = null;
						return false;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Way way = ((Flexa)target).Ways.FirstOrDefault((Way w) => w.GlobalIndex == channelIndex);
						if (way != null)
						{
							observable = way.MuteAlarmCode;
							return true;
						}
						observable = null;
						return false;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[5]
				{
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[5]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<int>)observable).RemoteState + 1,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((int)((IRemoteComponent<MuteCode>)observable).RemoteState & 0x1E6EDF) != 0
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					ReadOnlyCollection<object> values = snapshot.Values;
					// Slot 0 is the channel number and is not part of the OR.
					return new SingleValueMultiObservableEvaluation(snapshot, (bool)values[1] || (bool)values[2] || (bool)values[3] || (bool)values[4], Severity.Error);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A device-wide condition with seven slots: AD converter, DA converter, auxiliary voltage
		/// and fan alarms, any non-zero fan status, mains Failure, and the generic hardware fault.
		/// Any one of them gives an active Error. Unlike the protection condition, the generic
		/// fault and fan status are not filtered by the model opt-out interfaces here. Mains
		/// Failure also activates mainsFaultEventCondition, so both events can be active together.
		/// </summary>
		private class hwFaultEventCondition : SingleValueMultiObservableCondition
		{
			public hwFaultEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[7]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.AdConverterAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.DaConverterAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.VAuxAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.FanAlarmStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						// The value extractor counts any FanStatus other than the enum's zero
						// value. That is broader than the channel protection check, which counts
						// only Fault and Stopped.
						observable = powerSupply.FanStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.MainsStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						Flexa flexa = (Flexa)target;
						observable = flexa.GenericHwFault;
						return observable != null;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[7]
				{
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[7]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<FanStatus>)observable).RemoteState != 0,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<MainsStatus>)observable).RemoteState == MainsStatus.Failure,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					ReadOnlyCollection<object> values = snapshot.Values;
					return new SingleValueMultiObservableEvaluation(snapshot, (bool)values[0] || (bool)values[1] || (bool)values[2] || (bool)values[3] || (bool)values[4] || (bool)values[5] || (bool)values[6], Severity.Error);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A device-wide condition that pairs the MainsStatus component with
		/// MainsPhasesAlarmStatus. The first slot is true only for InvertedPhase. Because
		/// MainsStatus holds one value at a time, this slot and the mains fault and missing
		/// conditions are never true from the same reading.
		/// </summary>
		private class mainsWarningEventCondition : SingleValueMultiObservableCondition
		{
			public mainsWarningEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, new TryExtract<INotifyPropertyChanged>[2]
				{
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.MainsStatus;
						return true;
					},
					delegate(object target, out INotifyPropertyChanged observable)
					{
						PowerSupply powerSupply;
						if (!FlexaModelsEventsPlugin.tryGetPowerSupply(target, out powerSupply))
						{
							observable = null;
							return false;
						}
						observable = powerSupply.MainsPhasesAlarmStatus;
						return true;
					}
				}, new Func<object, INotifyPropertyChanged, string, bool>[2]
				{
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState"),
					(object b, INotifyPropertyChanged c, string property) => property.Equals("RemoteState")
				}, new Extract<INotifyPropertyChanged, object>[2]
				{
					(INotifyPropertyChanged observable) => ((IRemoteComponent<MainsStatus>)observable).RemoteState == MainsStatus.InvertedPhase,
					(INotifyPropertyChanged observable) => ((IRemoteComponent<bool>)observable).RemoteState
				}, delegate(SingleValueMultiObservableSnapshot snapshot)
				{
					ReadOnlyCollection<object> values = snapshot.Values;
					// Inverted phase or a mains-phase alarm is always only a Warning, even when
					// both are set.
					return new SingleValueMultiObservableEvaluation(snapshot, (bool)values[0] || (bool)values[1], Severity.Warning);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// A device-wide condition over the Digi's integer DSP operating state. The raw integer is
		/// passed to the evaluation unchanged, and the evaluation decides both the active state and
		/// the severity. A device without a Digi does not bind this event. OnConfigurationLoaded
		/// puts it in the Protection group with no activation delay.
		/// </summary>
		private class dspLoadAlarmEventCondition : SingleValueObservableCondition<IRemoteComponent<int>, int>
		{
			public dspLoadAlarmEventCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
				: base((object t) => t is Flexa, delegate(object target, out IRemoteComponent<int> observable)
				{
					Digi digi;
					if (!FlexaModelsEventsPlugin.tryGetDigi(target, out digi))
					{
						observable = null;
						return false;
					}
					observable = digi.DspOperatingState;
					return true;
				}, (object _, IRemoteComponent<int> _, string property) => property.Equals("RemoteState"), (IRemoteComponent<int> observable) => observable.RemoteState, delegate(SingleValueObservableSnapshot<IRemoteComponent<int>, int> snapshot)
				{
					// The event is active for any non-zero operating state, including states whose
					// low two bits are both clear.
					bool isActive = snapshot.Value != 0;
					// Bit 0 takes precedence over bit 1, so a value with both bits set is an
					// Error. Worked numbers: 3 gives Error, 2 gives Warning, 1 gives Error. Any
					// other non-zero value with neither bit set, such as 4, is active with
					// Severity.None.
					Severity severity = ((snapshot.Value & 1) != 0) ? Severity.Error : (((snapshot.Value & 2) != 0) ? Severity.Warning : Severity.None);
					return new SingleValueObservableEvaluation<IRemoteComponent<int>, int>(snapshot, isActive, severity);
				}, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
			{
			}
		}

		/// <summary>
		/// Shared by every instance of this class and its subclasses. It is filled in
		/// OnConfigurationLoaded, emptied in OnDeactivate, and exposed through GetEventDefinitions.
		/// </summary>
		protected static readonly List<EventDefinition> EventDefinitions = new List<EventDefinition>();

		/// <summary>
		/// Assigned in OnCreateDefaultConfiguration. OnConfigurationLoaded uses it as the reference
		/// list when it compares stored declarations by position.
		/// </summary>
		protected EventDeclarationCollection m_declarations;

		public override IEnumerable<IEntityModel> Models
		{
			get
			{
				// This plugin contributes no entity models. It exists only to supply event
				// definitions.
				yield break;
			}
		}

		/// <summary>
		/// The constructor is protected, so only derived classes can create instances.
		/// </summary>
		protected FlexaModelsEventsPlugin(IEntityModelPluginHost host)
			: base(host)
		{
		}

		/// <summary>
		/// Adds seven definitions for one global channel index. The source pilot-tone event uses
		/// one-second activation and clear delays, and the other six use one second to activate and
		/// five to clear. Each identifier string is the same for every channel, so the 16
		/// definitions that share an identifier differ only in the channel held by their condition.
		/// </summary>
		private static void addChannelDependantEvents(int channelGlobalIndex, List<EventDefinition> events)
		{
			events.Add(new EventDefinition("{5B5A1DFF-0011-4CD2-8999-F2DAFF48A341}", EventGroupIdentifiers.HwFault, new hwFaultChannelEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
			events.Add(new EventDefinition("{72C83063-FC19-4461-8DB9-2416A0808B60}", EventGroupIdentifiers.PilotTone, new sourcePilotToneEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(1.0))));
			events.Add(new EventDefinition("{30845E48-4D9B-4BDA-8A43-6078657BA4FF}", EventGroupIdentifiers.ExcessiveDamping, new excessiveDampingEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
			events.Add(new EventDefinition("{E190CAEC-D685-458A-9BB8-87EAB6247A79}", EventGroupIdentifiers.PilotTone, new outPilotToneChannelEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
			events.Add(new EventDefinition("{055CAC14-B064-4813-8B26-692A7D3E5DAE}", EventGroupIdentifiers.ImpedanceOutOfRange, new outNominalImpedanceChannelEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
			events.Add(new EventDefinition("{402AE1EE-B755-48A2-8212-6E97341A0B46}", EventGroupIdentifiers.Protection, new shortCircuitChannelEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
			events.Add(new EventDefinition("{13C014FF-D7B8-4030-9407-7A2670D58942}", EventGroupIdentifiers.Protection, new protectionChannelEventCondition(channelGlobalIndex, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
		}

		private static bool tryGetDigi(object target, out Digi ps)
		{
			// This is a direct cast, so a non-Flexa target throws. The null check covers only a
			// null target.
			Flexa flexa = (Flexa)target;
			if (flexa == null)
			{
				ps = null;
				return false;
			}
			// A null Digi makes this return false, which keeps the DSP event and temperature slot
			// 3 from binding.
			ps = flexa.Digi;
			return ps != null;
		}

		/// <summary>
		/// Also casts the target directly. Unlike the other helpers, it checks the model before it
		/// reads the Harmonica block.
		/// </summary>
		private static bool tryGetHarmonica(object target, out HarmonicaBlock harmonica)
		{
			Flexa flexa = (Flexa)target;
			// Models without ISupportHarmonica never bind the harmonica event.
			if (flexa == null || !(flexa.Model is ISupportHarmonica))
			{
				harmonica = null;
				return false;
			}
			harmonica = flexa.Harmonica;
			return harmonica != null;
		}

		/// <summary>
		/// Almost every device-wide extractor in this class goes through this helper. A device
		/// without a power supply therefore fails every power-supply slot at once.
		/// </summary>
		private static bool tryGetPowerSupply(object target, out PowerSupply ps)
		{
			Flexa flexa = (Flexa)target;
			if (flexa == null)
			{
				ps = null;
				return false;
			}
			ps = flexa.PowerSupply;
			return ps != null;
		}

		protected override void OnActivate()
		{
			// Localization keys are registered before base activation runs, so they are available
			// by the time events are raised.
			LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.Clip, "EVENT_GROUP_ID_Clip", Helper.LocalizationSource);
			// Each registration maps an event or group identifier to a localization key resolved
			// through Helper.LocalizationSource. The harmonica key uses the same identifier that
			// OnConfigurationLoaded gives to harmonicaDetectionEventCondition.
			LocalizationRegister.Events.Register("{911A70B0-82F0-42E9-A3CE-F1EC12D12A9C}", "EVENT_ID_InputClip", Helper.LocalizationSource);
			LocalizationRegister.Events.Register("{6246A66E-93E0-45E0-9DF3-D54E4B4DF4D2}", "EVENT_ID_HarmonicaNotDetected", Helper.LocalizationSource);
			base.OnActivate();
		}

		/// <summary>
		/// Rebuilds the definition list in a fixed order. First come seven device-wide events, then
		/// 112 channel events, which makes 119 built-in definitions, and last any definitions built
		/// from the stored declarations.
		/// </summary>
		protected override void OnConfigurationLoaded()
		{
			// The definitions list is static and shared, so it is cleared first. Otherwise
			// reloading the configuration would append duplicates.
			EventDefinitions.Clear();
			// The device-wide hardware fault waits one second to activate and five seconds to
			// clear.
			EventDefinitions.Add(new EventDefinition("{92FD62AB-5C4A-47EF-A02C-64DDD7BDB927}", EventGroupIdentifiers.HwFault, new hwFaultEventCondition(TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0))));
			// This event supplies a formatter that always returns an empty string.
			EventDefinitions.Add(new EventDefinition("{D3711B1D-B169-49C9-873B-638496A5BD4F}", EventGroupIdentifiers.HighTemperature, new temperatureEventCondition(TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(5.0)), (string _) => string.Empty));
			// The mains and processor events activate with no delay and clear after 3 s. The
			// others wait 1 s to activate and 5 s to clear.
			EventDefinitions.Add(new EventDefinition("{5A944A4B-26FF-4e59-BC7B-1385B3C13723}", EventGroupIdentifiers.MainsLost, new mainsMissingEventCondition(TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(3.0))));
			EventDefinitions.Add(new EventDefinition("{877C043A-6DA2-4B22-A3D8-E34D3EF5CDFA}", EventGroupIdentifiers.MainsLost, new mainsFaultEventCondition(TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(3.0))));
			EventDefinitions.Add(new EventDefinition("{EB4954B3-36B6-45DE-A639-D9A795311687}", EventGroupIdentifiers.MainsLost, new mainsWarningEventCondition(TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(3.0))));
			EventDefinitions.Add(new EventDefinition("{586B12B2-51B9-43E8-883D-FC1DE643EE66}", EventGroupIdentifiers.Protection, new dspLoadAlarmEventCondition(TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(3.0))));
			// The harmonica event goes in the HwFault group, alongside the device and per-channel
			// hardware fault events.
			EventDefinitions.Add(new EventDefinition("{6246A66E-93E0-45E0-9DF3-D54E4B4DF4D2}", EventGroupIdentifiers.HwFault, new harmonicaDetectionEventCondition(TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(3.0))));
			// Channel events are created for global indices 0 to 15, giving 7 definitions per
			// channel and 112 in all. Channels a device lacks simply fail extraction.
			for (int i = 0; i < 16; i++)
			{
				// Indices are zero-based, and each condition reports the index plus one as its
				// channel number.
				addChannelDependantEvents(i, EventDefinitions);
			}
			// Extra declarations are taken from the stored configuration only when the field holds
			// this collection type. Otherwise only the built-in definitions are used.
			if (base.Configuration.Fields.TryGetValue("Declarations", out object value) && value is EventDeclarationCollection eventDeclarationCollection)
			{
				// The loop iterates over a copy, so assigning entries of the collection inside the
				// loop does not disturb enumeration.
				foreach (EventDeclarationBase item in eventDeclarationCollection.ToArray())
				{
					// Only SingleValueMultiObservableEventDeclaration entries are checked against
					// m_declarations. Declarations of other types are kept exactly as loaded.
					SingleValueMultiObservableEventDeclaration singleValueMultiObservableEventDeclaration = item as SingleValueMultiObservableEventDeclaration;
					if (singleValueMultiObservableEventDeclaration == null)
					{
						continue;
					}
					// IndexOf returns the first equal entry, so two equal declarations both map to
					// the first one's position.
					int index = eventDeclarationCollection.IndexOf(item);
					if (m_declarations == null || index >= m_declarations.Count)
					{
						continue;
					}
					EventDeclarationBase eventDeclarationBase = m_declarations[index];
					// A stored entry that differs from the reference entry at the same position is
					// replaced by the reference entry. For example, stored [A, B] with reference
					// [A, C], where B does not equal C, becomes [A, C]. If the reference list has
					// only one item, position 1 is skipped and B stays.
					if (!singleValueMultiObservableEventDeclaration.Equals(eventDeclarationBase))
					{
						eventDeclarationCollection[index] = eventDeclarationBase;
					}
				}
				// The possibly updated collection is written back under the same key, so the
				// configuration holds what the definitions below are built from.
				base.Configuration.Fields["Declarations"] = eventDeclarationCollection;
				// Each declaration builds its own definition. Declarations whose Build returns
				// null are skipped rather than added.
				EventDefinitions.AddRange(from d in from EventDeclarationBase declaration in eventDeclarationCollection
						select declaration.Build()
					where d != null
					select d);
			}
		}

		/// <summary>
		/// Starts with an empty collection, so a default configuration adds no definitions beyond
		/// the 119 built-in ones.
		/// </summary>
		protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
		{
			// The collection is kept in a field and also stored in the configuration under
			// "Declarations", the same key OnConfigurationLoaded reads.
			m_declarations = new EventDeclarationCollection();
			configuration.Fields["Declarations"] = m_declarations;
		}

		protected override void OnDeactivate()
		{
			// The static list is emptied on deactivation, so GetEventDefinitions returns nothing
			// until the configuration is loaded again.
			EventDefinitions.Clear();
			base.OnDeactivate();
		}

		/// <summary>
		/// Static, so callers need no plugin instance. Before the first configuration load, and
		/// after deactivation, the result is empty.
		/// </summary>
		public static IEnumerable<EventDefinition> GetEventDefinitions()
		{
			// A read-only wrapper over the live static list is returned, so callers see later
			// clears and additions but cannot modify it themselves.
			return EventDefinitions.AsReadOnly();
		}
	}
}
