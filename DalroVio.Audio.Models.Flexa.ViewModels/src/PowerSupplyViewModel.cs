/*
 * Wraps a power-supply entity and exposes each of its meters and alarms as a child view model,
 * looked up through ViewModelManager from the matching entity on this.Model. Every getter reads
 * this.Model, so none of them works until the base class has a model assigned. The grouped
 * iterator properties near the end do not hold their own data. They call the meter getters in a
 * fixed order, so they see whatever ViewModelManager returns at the moment they are enumerated.
 * FanMeterViewModel is a separate meter type used only for the two fan readings.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using DalroVio.MVVM;
	using DalroVio.Audio.Common;
	using DalroVio.Entities;
	using DalroVio.Audio.Common.ViewModels;
	using DalroVio.Audio.Common.Windows.ViewModels;

	/// <summary>
	/// This exposes power-supply meters and alarms. Every getter resolves through ViewModelManager
	/// on each access, so nothing is cached here.
	/// </summary>
	[Export]
	public class PowerSupplyViewModel : GenericProcessingBlockViewModel<PowerSupply>
	{
		/// <summary>
		/// Each temperature sensor has a peak and an average getter, and each passes the entity of
		/// the same name to GetViewModel, so renaming a member on the PowerSupply entity means
		/// changing the matching getter here.
		/// </summary>
		public MeterViewModel TempMosLeftPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempMosLeftPeak); }
		}

		/// <summary>
		/// TempMosLeftAvg is in no group below, so a view can reach it only by binding to this
		/// property directly.
		/// </summary>
		public MeterViewModel TempMosLeftAvg
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempMosLeftAvg); }
		}

		public MeterViewModel TempMosRightPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempMosRightPeak); }
		}

		public MeterViewModel TempMosRightAvg
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempMosRightAvg); }
		}

		public MeterViewModel TempTrasfPfcPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempTrasfPfcPeak); }
		}

		public MeterViewModel TempTrasfPfcAvg
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempTrasfPfcAvg); }
		}

		public MeterViewModel TempTrasfPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempTrasfPeak); }
		}

		public MeterViewModel TempTrasfAvg
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempTrasfAvg); }
		}

		public MeterViewModel TempAuxPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempAuxPeak); }
		}

		public MeterViewModel TempAuxAvg
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.TempAuxAvg); }
		}

		/// <summary>
		/// VMainsPeak, IMainsPeak and VRectPeak are read back by the Mains group, while their Rms
		/// counterparts further down are left out of every group.
		/// </summary>
		public MeterViewModel VMainsPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VMainsPeak); }
		}

		public MeterViewModel IMainsPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.IMainsPeak); }
		}

		public MeterViewModel VRectPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VRectPeak); }
		}

		public MeterViewModel VMainsRms
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VMainsRms); }
		}

		public MeterViewModel IMainsRms
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.IMainsRms); }
		}

		public MeterViewModel VRectRms
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VRectRms); }
		}

		/// <summary>
		/// FullHalfBridge is resolved as an ordinary MeterViewModel and is yielded fourth in Mains,
		/// between VRectPeak and ActivePowerPeak.
		/// </summary>
		public MeterViewModel FullHalfBridge
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.FullHalfBridge); }
		}

		public MeterViewModel ActivePowerPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.ActivePowerPeak); }
		}

		/// <summary>
		/// VccPPeak and VccNPeak are the two items of VRails, so changing which entity they read
		/// also changes that group.
		/// </summary>
		public MeterViewModel VccPPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VccPPeak); }
		}

		public MeterViewModel VccNPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VccNPeak); }
		}

		/// <summary>
		/// V24Peak is yielded first in the Fans group, ahead of the two fan meters.
		/// </summary>
		public MeterViewModel V24Peak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.V24Peak); }
		}

		/// <summary>
		/// The fan meters use FanMeterViewModel rather than MeterViewModel, so their views can be
		/// chosen separately.
		/// </summary>
		public FanMeterViewModel Fan1Peak
		{
			// The type argument decides which view model type is requested for the entity;
			// changing it to MeterViewModel would change the object a view receives for this fan.
			get { return ViewModelManager.GetViewModel<FanMeterViewModel>(this.Model.Fan1Peak); }
		}

		public FanMeterViewModel Fan2Peak
		{
			get { return ViewModelManager.GetViewModel<FanMeterViewModel>(this.Model.Fan2Peak); }
		}

		/// <summary>
		/// V18PPeak and V18NPeak are the two items of the Vaux group, in that order.
		/// </summary>
		public MeterViewModel V18PPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.V18PPeak); }
		}

		public MeterViewModel V18NPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.V18NPeak); }
		}

		/// <summary>
		/// VExtPeak, V15PPeak and V15NPeak are yielded by no group and are reachable only through
		/// their own properties.
		/// </summary>
		public MeterViewModel VExtPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.VExtPeak); }
		}

		public MeterViewModel V15PPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.V15PPeak); }
		}

		public MeterViewModel V15NPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.V15NPeak); }
		}

		/// <summary>
		/// V15StdbyPPeak is the only item of the Standby group.
		/// </summary>
		public MeterViewModel V15StdbyPPeak
		{
			get { return ViewModelManager.GetViewModel<MeterViewModel>(this.Model.V15StdbyPPeak); }
		}

		/// <summary>
		/// The alarm properties map one to one onto alarm entities of the model.
		/// </summary>
		public AlarmViewModel TempMosLeft
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.TempMosLeft); }
		}

		/// <summary>
		/// The alarm getters differ from the meter getters only in asking for AlarmViewModel, and
		/// their names follow the alarm entities, for example MainsVRectSecond or FansP24V, not the
		/// meter names.
		/// </summary>
		public AlarmViewModel TempMosRight
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.TempMosRight); }
		}

		public AlarmViewModel TempTrasfPfc
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.TempTrasfPfc); }
		}

		public AlarmViewModel TempTrasf
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.TempTrasf); }
		}

		public AlarmViewModel TempAux
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.TempAux); }
		}

		public AlarmViewModel MainsV
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.MainsV); }
		}

		public AlarmViewModel MainsI
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.MainsI); }
		}

		public AlarmViewModel MainsVRectSecond
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.MainsVRectSecond); }
		}

		public AlarmViewModel VRailsVccP
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.VRailsVccP); }
		}

		public AlarmViewModel VRailsVccN
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.VRailsVccN); }
		}

		public AlarmViewModel FansP24V
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.FansP24V); }
		}

		public AlarmViewModel FansFan1
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.FansFan1); }
		}

		public AlarmViewModel FansFan2
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.FansFan2); }
		}

		public AlarmViewModel VAuxP18V
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.VAuxP18V); }
		}

		public AlarmViewModel VAuxN18V
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.VAuxN18V); }
		}

		public AlarmViewModel VStandByP15V
		{
			get { return ViewModelManager.GetViewModel<AlarmViewModel>(this.Model.VStandByP15V); }
		}

		/// <summary>
		/// MEF uses this parameterless constructor to create the exported part, because no
		/// importing constructor is marked.
		/// </summary>
		public PowerSupplyViewModel()
		{
		}

		/// <summary>
		/// Each group below is an iterator that builds a new sequence on every enumeration. The
		/// yield order is the display order.
		/// </summary>
		public IEnumerable<object> Standby
		{
			// Because Standby is an iterator, reading the property does not resolve V15StdbyPPeak.
			// The getter runs only when the returned sequence is first advanced.
			get
			{
				// The standby group holds only the +15 V standby peak.
				yield return V15StdbyPPeak;
			}
		}

		public IEnumerable<object> Vaux
		{
			// Yields V18PPeak and then V18NPeak, so a list bound to Vaux shows them in that order.
			get
			{
				yield return V18PPeak;
				yield return V18NPeak;
			}
		}

		public IEnumerable<object> Fans
		{
			get
			{
				// The 24 V supply comes first, then the two fans.
				yield return V24Peak;
				// The fan items are FanMeterViewModel while V24Peak is a MeterViewModel, and the
				// object element type lets one sequence carry both.
				yield return Fan1Peak;
				yield return Fan2Peak;
			}
		}

		public IEnumerable<object> VRails
		{
			// Yields VccPPeak and then VccNPeak, each looked up again on every enumeration.
			get
			{
				yield return VccPPeak;
				yield return VccNPeak;
			}
		}

		/// <summary>
		/// Only peak meters and FullHalfBridge are grouped here. The RMS and average meters appear
		/// in no group.
		/// </summary>
		public IEnumerable<object> Mains
		{
			// Each item is resolved only when the enumerator reaches it. For example, a consumer
			// that stops after three items looks up VMainsPeak, IMainsPeak and VRectPeak, and
			// never calls the FullHalfBridge or ActivePowerPeak getters during that pass.
			get
			{
				yield return VMainsPeak;
				yield return IMainsPeak;
				yield return VRectPeak;
				yield return FullHalfBridge;
				yield return ActivePowerPeak;
			}
		}

		/// <summary>
		/// The Temperatures group holds only the peak readings. The average values are reachable
		/// only through their own properties.
		/// </summary>
		public IEnumerable<object> Temperatures
		{
			get
			{
				// Yields the five sensor peaks in the same order as their properties are declared:
				// left MOS, right MOS, PFC transformer, transformer, then auxiliary.
				yield return TempMosLeftPeak;
				yield return TempMosRightPeak;
				yield return TempTrasfPfcPeak;
				yield return TempTrasfPeak;
				yield return TempAuxPeak;
			}
		}

		#region Members
		#endregion

		#region Attributes
		#endregion

		#region Delegates
		#endregion

		#region Commands
		#endregion

		#region Properties
		#endregion

		#region Events
		#endregion

		#region Methods
		#endregion

		#region InternalMethods
		#endregion

		#region OverridedMethods
		#endregion

		#region EventHandlers
		#endregion

		#region Coroutines
		#endregion
	}

	/// <summary>
	/// This subclass adds nothing beyond MeterViewModel and exists as a distinct type for fan
	/// readings.
	/// </summary>
	public class FanMeterViewModel : MeterViewModel
	{
		#region Constructors
		/// <summary>
		/// FanMeterViewModel.
		/// </summary>
		public FanMeterViewModel()
		{
		}
		#endregion

	}

}
