/*
 * Describes the two-channel K series amplifier model that the concrete variants share. Each
 * variant passes a version string, and that string forms the model's name and identifiers. The
 * constructor registers an invoke predicate for each command type. It also sets a firmware
 * suggestion that compares through CustomFwVersionCompare and, with this model acting as the
 * parser, through ParseFirmwareVersion. InitializePeriodicInvokes schedules eight polling commands
 * with fixed minimum delays, and InternalCreateEntity builds KAmplifier entities.
 * TryExtractStateDetails reads a static register, and subclasses consult their own register before
 * calling it.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Graphics;
using DalroVio.Audio.Common.Graphics.StateValues;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Entities.RemoteModel;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Entities.Core;
using DalroVio.Entities.Core.Events.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using CommandsKFRONT = DalroVio.Audio.Common.Commands.KFRONT;
using CommandsKEAP = DalroVio.Audio.Common.Commands.KAESOP;

namespace DalroVio.Audio.Models.KSeries
{
	using Entities = DalroVio.Entities;
	using Firmware = DalroVio.Entities.Firmware;

	public abstract class BaseKModel : Entities.BaseRemoteableEntityModel, IEventDefinitionProvider, Firmware.IProvideFirmwareSuggestions, Firmware.IProvideFwVersionParse, Entities.Interfaces.IProvideNumberOfOutputChannels
	{
		#region Fields

		/// <summary>
		/// Version suffix supplied by the subclass, such as "10"; Name and UniqueId are built from
		/// it.
		/// </summary>
		private readonly string m_Version;
		
		/// <summary>
		/// Minimum delays for the periodic commands. They are static, so every model instance and
		/// every entity clone shares the same values.
		/// </summary>
		private static readonly TimeSpan m_minGetStatusDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetMetersDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetVoltagesDelay = TimeSpan.FromMilliseconds(1000);
		private static readonly TimeSpan m_minGetKaesopStatusDelay = TimeSpan.FromMilliseconds(3000);
		private static readonly TimeSpan m_minGetIec60849StatusCrCsDelay = TimeSpan.FromMilliseconds(100);
		private static readonly TimeSpan m_minGetIec60849ReadingsDelay = TimeSpan.FromMilliseconds(500);
		private static readonly TimeSpan m_minGetNameDelay = TimeSpan.FromMilliseconds(1000);
		private static readonly TimeSpan m_minGetPresetNameDelay = TimeSpan.FromMilliseconds(1000);

		/// <summary>
		/// Private register to which BaseKModel adds no entries itself, so each subclass keeps its
		/// own register and checks it before this one.
		/// </summary>
		private static readonly Dictionary<Entities.Components.StateDescriptor, Entities.Components.IStateDetails> m_StateDetailsRegister = new Dictionary<Entities.Components.StateDescriptor, Entities.Components.IStateDetails>();
		
		#endregion

		#region Properties

		public override string Manufacturer
		{
			get
			{
				return "Garsalin";
			}
		}

		public override string CompatibilityId
		{
			get
			{
				return "KSERIES";
			}
		}

		public override string Category
		{
			get
			{
				return "K Series";
			}
		}

		public override string Name
		{
			get
			{
				// Built from the subclass version: K10Model passes "10", which gives "K10" here
				// and "DIGAM K10" for UniqueId.
				return "K" + m_Version;
			}
		}

		public override string ShortName
		{
			get
			{
				return this.Name;
			}
		}

		public override string UniqueId
		{
			get
			{
				return "DIGAM K" + m_Version;
			}
		}

		public override string Description
		{
			get
			{
				return "The 2-channels Garsalin flagship";
			}
		}

		public override int IdentificationTimeOut
		{
			get
			{
				return 25;
			}
		}

		public override Entities.Command IdentificationCommand
		{
			get
			{
				return new CommandsKFRONT.IdentifyDevice();
			}
		}

		/// <summary>
		/// Yields the three definition sets lazily and in this order; entries repeated across the
		/// sets are not removed.
		/// </summary>
		public IEnumerable<EventDefinition> GetEventDefinitions()
		{
			foreach (var eventDefinition in Audio.Common.ModelsEventsPlugin.GetEventDefinitions())
				yield return eventDefinition;
			foreach (var eventDefinition in Audio.Common.GpoEventDefinitions.GetEventDefinitions())
				yield return eventDefinition;
			foreach (var eventDefinition in Audio.Common.KSeriesEventDefinitions.GetEventDefinitions())
				yield return eventDefinition;
		}

		/// <inheritdoc />
		protected override void InitializePeriodicInvokes()
		{
			// Because PeriodicInvokeCommandData contains minDelay, every entity clone loads same minDelay
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new Common.Commands.GetStatus(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetStatusDelay));                              // period: 500ms
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new Common.Commands.GetMeters(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetMetersDelay));                              // period: 500ms
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new Common.Commands.GetVoltages(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetVoltagesDelay));                          // period: 1000ms
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new CommandsKEAP.GetStatus(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetKaesopStatusDelay));                          // period: 3000ms
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new Common.Commands.GetName(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetNameDelay));    // period: 1000ms
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new CommandsKFRONT.GetPresetName(Entities.MemoryTypeEnum.InternalEEprom, 0xFF), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetPresetNameDelay));                  // period: 1000ms
			// These two IEC60849 commands get no type-specific predicate in the constructor,
			// unlike the six commands scheduled above them.
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new Common.Commands.IEC60849.GetParametersCRC(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetIec60849StatusCrCsDelay)); // period: 100ms
			AddPeriodicInvoke(new Entities.PeriodicInvokeCommandData(new Common.Commands.IEC60849.GetReadings(), Entities.RemoteableEntity.DefaultCanInvokePredicate, m_minGetIec60849ReadingsDelay));        // period: 500ms
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Internal, so only subclasses in this assembly can supply the version.
		/// </summary>
		internal BaseKModel(String version)
		{
			m_Version = version;
			// One predicate per command type; these types match six of the eight commands
			// scheduled in InitializePeriodicInvokes.
			AddInvokePredicate(typeof(Common.Commands.GetStatus), Amplifier.CanInvokeGetStatus);
			AddInvokePredicate(typeof(Common.Commands.GetMeters), Amplifier.CanInvokeGetMeters);
			AddInvokePredicate(typeof(Common.Commands.GetVoltages), Amplifier.CanInvokeGetVoltages);
			AddInvokePredicate(typeof(CommandsKEAP.GetStatus), KAmplifier.CanInvokeGetKAESOPStatus);
			AddInvokePredicate(typeof(Common.Commands.GetName), KAmplifier.CanInvokeGetName);
			AddInvokePredicate(typeof(CommandsKFRONT.GetPresetName), KAmplifier.CanInvokeGetPresetName);

			Amplifier.RealignMode = Entities.SilentRealignMode.ForceAfterKill;
			// Passing this model as the parser makes the suggestion parse device strings with
			// ParseFirmwareVersion and compare them with CustomFwVersionCompare.
			SuggestedFwVersion = new Firmware.FirmwareReference("5.3.8-3041", this, Firmware.FirmwareReference.CompareMode.Any, CustomFwVersionCompare);
		}

		#endregion

		#region Entities.BaseEntityModel Members

		/// <summary>
		/// Returns a new family object on every access.
		/// </summary>
		public override Entities.IDeviceFamily DeviceFamily
		{
			get
			{
				return new KModelFamily();
			}
		}

		/// <summary>
		/// Entities created here must be of the type that GetCreateEntityType reports.
		/// </summary>
		protected override Entities.IEntity InternalCreateEntity(Guid? id)
		{
			return new KAmplifier(this, id);
		}

		public override Type GetCreateEntityType()
		{
			return typeof(KAmplifier);
		}

		/// <summary>
		/// Fallback lookup for subclass overrides; it returns false and sets details to null when
		/// the descriptor is absent.
		/// </summary>
		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			return m_StateDetailsRegister.TryGetValue(descriptor, out details);
		}
		#endregion

		#region Private/Internal Methods

		/// <summary>
		/// Tries up to three routes. If the string cannot be split into named component versions,
		/// it is read as a single version, first with ParseVersionNumber, then with
		/// FirmwareVersion.TryParse, and otherwise yields FirmwareVersion.Empty. If it can be
		/// split, the reference component picked by getReferenceFwVersion is preferred, with the
		/// lowest component version as the fallback.
		/// </summary>
		public Firmware.FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
		{
			Dictionary<string, string> firmwareVersions;
			if (!Common.KSeriesHelper.TryGetFirmwareVersions(firmwareVersionString, out firmwareVersions))
			{
				var fwVersion = Common.Utilities.ParseVersionNumber(firmwareVersionString);
				if (fwVersion != null)
				{
					return new Firmware.FirmwareVersion(fwVersion, null);
				}
				Firmware.FirmwareVersion fwVersion2;
				if (!Firmware.FirmwareVersion.TryParse(firmwareVersionString, out fwVersion2))
				{
					return Firmware.FirmwareVersion.Empty;
				}
				return fwVersion2;
			}
			Firmware.FirmwareVersion fwVersion3;
			if (!getReferenceFwVersion(firmwareVersions, out fwVersion3))
			{
				try
				{
					// Min picks the lowest component version, so components at 5.3.8 and 5.2.1
					// give 5.2.1. If this throws, the exception is swallowed and fwVersion3 keeps
					// the value getReferenceFwVersion left, which is null in this class's
					// implementation.
					fwVersion3 = new Firmware.FirmwareVersion(firmwareVersions.Min(x => Common.Utilities.ParseVersionNumber(x.Value)), null);
				}
				catch (Exception)
				{
				}
			}
			return fwVersion3;
		}

		/// <summary>
		/// Virtual so a model can choose another reference component. This version reads only the
		/// KCTRL entry and tries ParseVersionNumber before FirmwareVersion.TryParse. It returns
		/// false when the key is missing or neither parse succeeds.
		/// </summary>
		protected virtual bool getReferenceFwVersion(Dictionary<string, string> versions, out Firmware.FirmwareVersion fwVersion)
		{
			fwVersion = null;
			string fwVersionString;
			if (versions.TryGetValue("KCTRL", out fwVersionString))
			{
				var fwVersion2 = Common.Utilities.ParseVersionNumber(fwVersionString);
				if (fwVersion2 != null)
				{
					fwVersion = new Firmware.FirmwareVersion(fwVersion2, null);
					return true;
				}
				if (Firmware.FirmwareVersion.TryParse(fwVersionString, out fwVersion))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Special fw comparison needed for all the KDigam amplifier.
		/// We check the build separately from the other part of version
		/// because Garsalin officialy defines versons bigger than or equal to 5.3.8
		/// as compatible even if the build is smaller.
		/// Another possibility would be to check for the minor and build combination although
		/// Garsalin won't modify the version structure.
		/// </summary>
		/// <param name="versionString">Fw version as read on the device's id</param>
		/// <param name="referenceVersion">Reference version in struct format</param>
		/// <param name="versionParser">Version parser used to convert version string to FirmwareVersion implementation</param>
		/// <returns>Same if the fw is equal to or newer than the reference (build excluded), MoreRecent otherwise</returns>
		internal virtual Firmware.FirmwareReference.CompareResult CustomFwVersionCompare(string versionString, Firmware.FirmwareVersion referenceVersion, Firmware.IProvideFwVersionParse versionParser)
		{
			// Parses with the supplied parser, which for SuggestedFwVersion is this model.
			var parsedVersion = versionParser.ParseFirmwareVersion(versionString);
			// A result of zero or less means the reference is not newer up to the build. For
			// example, reference 5.3.8-3041 against a device at 5.3.8 with a lower build compares
			// equal and yields Same, while a device at 5.3.7 yields MoreRecent.
			return referenceVersion.Version.CompareToUntilBuild(parsedVersion.Version, false) <= 0 ? Firmware.FirmwareReference.CompareResult.Same : Firmware.FirmwareReference.CompareResult.MoreRecent;
		}
		#endregion

		#region IProvideFirmwareSuggestions Members

		/// <summary>
		/// Set once in the constructor; the setter is private.
		/// </summary>
		public Firmware.FirmwareReference SuggestedFwVersion { get; private set; }

		#endregion

		/// <inheritdoc />
		public virtual int NumberOfOutputChannels
		{
			// Virtual so a variant with another channel count can replace the default of two.
			get
			{
				return 2;
			}
		}
	}
}
