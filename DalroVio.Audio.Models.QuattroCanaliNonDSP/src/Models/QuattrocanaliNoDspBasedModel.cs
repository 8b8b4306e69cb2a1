/*
 * Holds what the Quattrocanali models and their device family share. The abstract base fixes four
 * channels, a category, a description and a name built from the model suffix. Its constructor
 * registers can-invoke predicates for the four-channel read commands and the rail-value reads.
 * InitializePeriodicInvokes then adds timed polls for meters, status, attenuation and rails on top
 * of the base set. The family class supplies an identifier, a description, preset-locking flags
 * and a single placeholder memory slot.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Entities;
using DalroVio.Entities.Components;


namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models
{
	public abstract class QuattrocanaliNoDspBasedModel : BaseNcanaliNoDspModel
	{
		public override int HowManyChannels => 4;

		public override string Category => "Quattrocanali Series";

		/// <summary>
		/// The suffix given to the constructor is appended, so a suffix of "2404" gives
		/// "Quattrocanali 2404".
		/// </summary>
		public override string Name => "Quattrocanali " + NameSuffix;

		public override string Description => "A Quattrocanali device";

		protected QuattrocanaliNoDspBasedModel(string version, string nameSuffix) : base(version, nameSuffix)
		{
			// Specific model commands
			AddInvokePredicate(typeof(Get4ChMetersCommand), BaseNcanaliNoDspModel.CanInvokeCommand);
			// Every command type here is gated by the same CanInvokeCommand predicate from the
			// base.
			AddInvokePredicate(typeof(Get4ChStatusCommand), BaseNcanaliNoDspModel.CanInvokeCommand);
			AddInvokePredicate(typeof(Get4ChAttenuationCommand), BaseNcanaliNoDspModel.CanInvokeCommand);
			AddInvokePredicate(typeof(DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read.Get4ChMaxOutputVoltageCommand), BaseNcanaliNoDspModel.CanInvokeCommand);
			AddInvokePredicate(typeof(DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read.GetGenericStatusCommand), BaseNcanaliNoDspModel.CanInvokeCommand);

			// Rails values
			AddInvokePredicate(typeof(Get12ChRailsValuesCommand), BaseNcanaliNoDspModel.CanInvokeCommand);
			AddInvokePredicate(typeof(Get34ChRailsValuesCommand), BaseNcanaliNoDspModel.CanInvokeCommand);
		}
		
		/// <summary>
		/// Base periodic invokes are added first so the four-channel meter, status, attenuation and
		/// rail polls are added on top of the shared set.
		/// </summary>
		protected override void InitializePeriodicInvokes()
		{
			base.InitializePeriodicInvokes();

			// Specific model commands
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get4ChMetersCommand(), RemoteableEntity.DefaultCanInvokePredicate, GETMETERS_TIMESPAN));
			// These polls use RemoteableEntity.DefaultCanInvokePredicate, not the CanInvokeCommand
			// predicate registered in the constructor.
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get4ChStatusCommand(), RemoteableEntity.DefaultCanInvokePredicate, GETSTATUS_TIMESPAN));
			// Attenuation is polled at the rails interval, GETRAILS_TIMESPAN, rather than at the
			// meter or status interval.
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get4ChAttenuationCommand(), RemoteableEntity.DefaultCanInvokePredicate, GETRAILS_TIMESPAN));

			// Rails values
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get12ChRailsValuesCommand(), RemoteableEntity.DefaultCanInvokePredicate, GETRAILS_TIMESPAN));
			AddPeriodicInvoke(new PeriodicInvokeCommandData(new Get34ChRailsValuesCommand(), RemoteableEntity.DefaultCanInvokePredicate, GETRAILS_TIMESPAN));
		}
	}

	public class QuattrocanaliNoDspModelFamily : DeviceFamily
	{
		public QuattrocanaliNoDspModelFamily() : this("Quattrocanali Series") { }
		/// <summary>
		/// The parameterless and description-only constructors both reach the three-argument one
		/// with the fixed GUID, and the default description is "Quattrocanali Series".
		/// </summary>
		public QuattrocanaliNoDspModelFamily(string description) : this("{256f9d6b-7608-4ccc-b16c-f85efb2ae170}", description) { }
		public QuattrocanaliNoDspModelFamily(string guid, string description) : base(guid, null)
		{
			Description = description;
			HandlesPresetLocking = true;
			// Both the general and the single-preset locking flags are set, so the family reports
			// that it handles preset locking at both levels.
			m_HandlesSinglePresetLocking = true;
		}

		/// <summary>
		/// A new array is built on each call, holding one slot with no memory access, an unknown
		/// memory type and zero presets.
		/// </summary>
		public override DeviceFamilyMemorySlot[] GetSlots() => new DeviceFamilyMemorySlot[]
		{
			new DeviceFamilyMemorySlot()
			{
				Description = "??",
				MemoryAccess = MemoryAccessEnum.None,
				MemoryType = MemoryTypeEnum.Unknow,
				NumberOfPresets = 0
			}
		};

		public override string OfficialProductFamily => "QUATTROCANALINONDSPSERIES";
	}
}
