/*
 * Describes a K-series amplifier model. It supplies the state details that bound and scale
 * amplifier readings and settings, the commands polled on a schedule, firmware version parsing and
 * a firmware suggestion, and fixed identity strings. The static constructor fills a per-class
 * register once, and TryExtractStateDetails answers lookups from it; K10Model and K20Model keep
 * their own registers, check them first and fall back here. The instance constructor stores the
 * version suffix used by Name and UniqueId, registers the invoke predicates and builds
 * SuggestedFwVersion, whose comparison runs through CustomFwVersionCompare and
 * ParseFirmwareVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio;
using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Plugins;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.KSeries
{
	public abstract partial class BaseKModel : BaseRemoteableEntityModel, IComponentAwareEntityModel, IProvideStateDetails, IEventDefinitionProvider, IProvideFirmwareSuggestions, IProvideFwVersionParse, IProvideNumberOfOutputChannels
	{
		#region Constructor

		static BaseKModel()
		{
			// Each descriptor may be added only once: Dictionary.Add throws on a duplicate key,
			// and an exception here would fail the type's initialization.
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

			//
			// Create state details for amplifier component.
			//

			DalroVio.Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor outputVoltageDetails = new DalroVio.Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(Audio.Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance, 0, 0, 200, 1.02, Globalization.UnitMeasure.Volt);
			// These conversion factors match K10Model's entries, while K20Model registers its own
			// voltage and current factors that shadow these.
			DalroVio.Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor outputCurrentDetails = new DalroVio.Audio.Models.Components.Details.NumericalStateDetailsWithConversionFactor(Audio.Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.84, Globalization.UnitMeasure.Ampere);
			m_StateDetailsRegister.Add(Models.Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(Models.Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, 200, 40, 200, 1, 10, Globalization.UnitMeasure.Volt));
			m_StateDetailsRegister.Add(Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, Globalization.UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(Models.Components.Descriptors.OutputVoltageLevelStateDescriptor.Instance, new DalroVio.Audio.Components.Details.DiscreteStateDetails(Models.Components.Descriptors.OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));
			m_StateDetailsRegister.Add(Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance, outputCurrentDetails);
			m_StateDetailsRegister.Add(Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance, outputVoltageDetails);
			// The K-DSP output equalizer's delay: the same range and steps as the other DSP amplifiers' output equalizers (147, 094).
			m_StateDetailsRegister.Add(Models.Components.Descriptors.OutputEqualizerDelayStateDescriptor.Instance, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(Models.Components.Descriptors.OutputEqualizerDelayStateDescriptor.Instance, 0, 0, 2, 0.00001, 0.001, Globalization.UnitMeasure.Second));
		}

		/// <summary>
		/// The version string becomes the suffix of Name and UniqueId, so K10Model, which passes
		/// "10", gets the Name "K10".
		/// </summary>
		internal BaseKModel(string version)
		{
			m_Version = version;

			// Ties each polled command type to the predicate that decides whether it may be sent
			// right now; InitializePeriodicInvokes schedules the same command types.
			AddInvokePredicate(typeof(GetStatus), Amplifier.CanInvokeGetStatus);
			AddInvokePredicate(typeof(GetMeters), Amplifier.CanInvokeGetMeters);
			AddInvokePredicate(typeof(GetVoltages), Amplifier.CanInvokeGetVoltages);
			AddInvokePredicate(typeof(Audio.Common.Commands.KAESOP.GetStatus), KAmplifier.CanInvokeGetKAESOPStatus);

			AddInvokePredicate(typeof(GetName), KAmplifier.CanInvokeGetName);
			AddInvokePredicate(typeof(GetPresetName), KAmplifier.CanInvokeGetPresetName);

			Amplifier.RealignMode = SilentRealignMode.Automatic;

			// A device's version string is measured against 5.3.8-3041 through
			// CustomFwVersionCompare, which parses it with this model's ParseFirmwareVersion.
			SuggestedFwVersion = new FirmwareReference("5.3.8-3041", this, FirmwareReference.CompareMode.Greater | FirmwareReference.CompareMode.Equal, CustomFwVersionCompare);
		}

		/// <summary>
		/// As an iterator, this asks the plugins for definitions only when the result is
		/// enumerated, and the models plugin's definitions always come before the GPO plugin's.
		/// </summary>
		public IEnumerable<DalroVio.Events.EventDefinition> GetEventDefinitions()
		{
			foreach (DalroVio.Events.EventDefinition def in ModelsEventsPlugin.GetEventDefinitions())
				yield return def;

			foreach (DalroVio.Events.EventDefinition def in GpoPlugin.GetEventDefinitions())
				yield return def;
		}

		#endregion Constructor

		#region Helpers

		/// <summary>
		/// A state-details register filled by <paramref name="fill"/>, the form the models' static
		/// registers are built in.
		/// </summary>
		protected static Dictionary<TKey, TValue> SynchronizedDictionaryOf<TKey, TValue>(Action<Dictionary<TKey, TValue>> fill)
		{
			// Builds a new dictionary, lets the caller's delegate fill it and returns it, so a
			// static register can be set up in a single field initializer expression.
			var register = new Dictionary<TKey, TValue>();
			fill(register);
			return register;
		}

		#endregion Helpers

		#region Overrides

		protected override void InitializePeriodicInvokes()
		{
			// Eight commands are polled, each no more often than its minimum delay from the fields
			// below: 500 ms for status, meters, voltages and KAESOP status, 1000 ms for the two
			// IEC 60849 commands and the preset name, and 1200 ms for the name.
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetStatus(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetStatusDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetMeters(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetMetersDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetVoltages(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetVoltagesDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Audio.Common.Commands.KAESOP.GetStatus(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetKaesopStatusDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetName(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetNameDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetPresetName(MemoryTypeEnum.EEPROM, 255), RemoteableEntity.DefaultCanInvokePredicate, m_minGetPresetNameDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Audio.Common.Commands.IEC60849.GetParametersCRC(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetIec60849StatusCrCsDelay));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Audio.Common.Commands.IEC60849.GetReadings(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetIec60849ReadingsDelay));
		}

		public override IDeviceFamily DeviceFamily => new KModelFamily();

		/// <summary>
		/// Entities created by this model are always KAmplifier instances, and GetCreateEntityType
		/// reports that type without creating one.
		/// </summary>
		protected override IEntity InternalCreateEntity(Guid? id)
		{
			return new KAmplifier(this, id);
		}

		public override Type GetCreateEntityType()
		{
			return typeof(KAmplifier);
		}

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// Only this class's static register is consulted; a descriptor missing from it yields
			// false.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details);
		}

		#endregion Overrides

		#region IProvideFwVersionParse

		public FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
		{
			FirmwareVersion fwVersion;
			// A string that splits into named parts takes the first branch; any other string is
			// parsed as a single plain version.
			if (DalroVio.Audio.Common.KSeriesHelper.TryGetFirmwareVersions(firmwareVersionString, out Dictionary<string, string> versions))
			{

				// The KCTRL part is used when it is present and parses; otherwise the smallest of
				// all parsed parts stands for the device.
				if (getReferenceFwVersion(versions, out fwVersion)) return fwVersion;

				// If Min throws, for example on an empty dictionary or a part that fails to parse,
				// the result is version "0".
				try
				{
					var referenceVersion = versions.Min(x => Common.Utilities.ParseVersionNumber(x.Value));
					fwVersion = new FirmwareVersion(referenceVersion, String.Empty);
				}
				catch (Exception)
				{
					fwVersion = new FirmwareVersion("0");
				}
				return fwVersion;
			}
			else
			{
				if (FirmwareVersion.TryParse(firmwareVersionString, out fwVersion))
					return fwVersion;
			}
			// Reached only when the string is neither split into parts nor a parseable plain
			// version.
			return new FirmwareVersion("0");
		}

		/// <summary>
		/// Virtual so a subclass can pick another part as the reference; a KCTRL part that is
		/// present but fails to parse returns false, just like a missing one.
		/// </summary>
		protected virtual bool getReferenceFwVersion(Dictionary<string, string> versions, out FirmwareVersion fwVersion)
		{
			fwVersion = null;
			if (versions.TryGetValue("KCTRL", out string value) && FirmwareVersion.TryParse(value, out fwVersion))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only a reference that compares higher than the parsed device version gives Older; an
		/// equal or higher device version gives Newer.
		/// </summary>
		internal virtual FirmwareReference.CompareResult CustomFwVersionCompare(string versionString, FirmwareVersion referenceVersion, IProvideFwVersionParse versionParser)
		{
			var parsedVersion = versionParser.ParseFirmwareVersion(versionString);
			if (referenceVersion.Version.CompareToUntilBuild(parsedVersion.Version, false) > 0)
			{
				return FirmwareReference.CompareResult.Older;
			}
			return FirmwareReference.CompareResult.Newer;
		}

		#endregion IProvideFwVersionParse

		#region IProvideFirmwareSuggestions
		public FirmwareReference SuggestedFwVersion { get; private set; }
		#endregion


		#region IProvideNumberOfOutputChannels
		public virtual int NumberOfOutputChannels => 2;
		#endregion
		#region Fields
		private readonly string m_Version;

		/// <summary>
		/// Minimum intervals between repeated sends of each polled command, passed to the periodic
		/// invokes in InitializePeriodicInvokes.
		/// </summary>
		private static readonly TimeSpan m_minGetStatusDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetMetersDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetVoltagesDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetKaesopStatusDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetIec60849StatusCrCsDelay = TimeSpan.FromMilliseconds(1000);
		private static readonly TimeSpan m_minGetIec60849ReadingsDelay = TimeSpan.FromMilliseconds(1000);
		private static readonly TimeSpan m_minGetNameDelay = TimeSpan.FromMilliseconds(1200);
		private static readonly TimeSpan m_minGetPresetNameDelay = TimeSpan.FromMilliseconds(1000);

		/// <summary>
		/// Static private dictionary containing state details of the model objects.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
		#endregion Fields

		#region Properties
		public override string Manufacturer
		{
			get { return "Garsalin"; }
		}

		public override string CompatibilityId
		{
			get { return "KSERIES"; }
		}

		public override string Category
		{
			get { return "K Series"; }
		}

		/// <summary>
		/// Name and ShortName are both "K" plus the version suffix, and UniqueId puts a fixed
		/// prefix in front of that same text.
		/// </summary>
		public override string Name
		{
			get { return "K" + m_Version; }
		}

		public override string ShortName => Name;

		public override string UniqueId
		{
			get { return "DIGAM K" + m_Version; }
		}

		public override string Description
		{
			get { return "The 2-channels Garsalin flagship"; }
		}

		public override int SortingIndex
		{
			get { return -500; }
		}

		public override int IdentificationTimeOut
		{
			get { return 25; }
		}

		/// <summary>
		/// Each read returns a fresh IdentifyDevice command.
		/// </summary>
		public override Command IdentificationCommand
		{
			get { return new IdentifyDevice(); }
		}
		#endregion Properties
	}
}
