/*
 * Acts as the view model for one output way of a Flexa device, wrapping a Way model and exposing
 * child view models that ViewModelManager resolves from the way's components. OnModelAssigned
 * builds the detail tabs (Eq, Limiters, Damping, Live Imp, Diagnostic) and subscribes to the way,
 * its root's power supply, Digi and Harmonica objects, and the way's Supports* flags. Later flag
 * or Harmonica changes add, insert or remove tabs in Items, so Items tracks what the device
 * currently allows. DisposeComponents detaches those handlers and disposes the owned tab items,
 * and DisposeReferences then clears them. A lazily created static object carries the selected tab
 * index shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Windows.ViewModels;
using static DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels.Components;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Base;
using DalroVio.MVVM;
using DampingControlBlockViewModel = DalroVio.Audio.Common.Windows.ViewModels.DampingControlBlockViewModel;
using GainReductionMeterViewModel = DalroVio.Audio.Common.Windows.ViewModels.GainReductionMeterViewModel;
using MeterViewModel = DalroVio.Audio.Common.Windows.ViewModels.MeterViewModel;
using MuteViewModel = DalroVio.Audio.Common.Windows.ViewModels.MuteViewModel;
using SimplePilotToneBlockViewModel = DalroVio.Audio.Common.Windows.ViewModels.SimplePilotToneBlockViewModel;
using StringComponentViewModel = DalroVio.Audio.Common.Windows.ViewModels.StringComponentViewModel;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// The MEF Export attribute makes this class available for composition under its own type.
	/// </summary>
	[Export]
	public class WayViewModel : SignalProcessingLineViewModel<Way>, ISupportJoinData
	{
		/// <summary>
		/// Holds state shared by all way view models rather than kept per instance, reached through
		/// SharedProperties.
		/// </summary>
		public interface IWayCommonProperties
		{
			int SelectedItem { get; set; }
		}

		/// <summary>
		/// Raises PropertyChanged only when SelectedItem really changes.
		/// </summary>
		private class CommonProperties : PropertyChangedBase, IWayCommonProperties
		{
			private int m_selectedItem;

			public int SelectedItem
			{
				get => m_selectedItem;
				set
				{
					if (m_selectedItem == value)
					{
						return;
					}

					m_selectedItem = value;
					OnPropertyChanged();
				}
			}

			internal CommonProperties()
			{
				// The field already starts at 0, so this assignment returns early and raises no
				// notification.
				SelectedItem = 0;
			}
		}

		private int m_relativeIndex;

		private InputProcessingLine m_actualInputProcessingLine;

		private bool m_alarmSynch;

		private bool m_detailsButtonEnableState;

		private Item<GpoProcessingLineViewModel> m_gpoViewModel;

		private bool m_IsCandidated;

		private bool m_IsInAlarm;

		private JoinDataRole m_MyRole;

		private JoinDataRole m_MyTempRole;

		/// <summary>
		/// Created on first read of SharedProperties and then reused by every WayViewModel in the
		/// process.
		/// </summary>
		private static CommonProperties m_sharedProperties;

		private int m_WayIndex;

		private JoinDataRole m_myRealRole;

		private Item<LiveImpedanceChannelViewModel> m_liveImpViewModel;

		private Item<DampingControlBlockViewModel> m_dampingViewModel;

		private Item<OutputLimitersViewModel> m_limitersViewModel;

		/// <summary>
		/// Gives this way's position among the sibling ways that are neither bridged nor hidden.
		/// For example, with ways 0 to 3 where way 1 is bridged and way 2 is hidden, way 3 gets 3 -
		/// 2 = 1. Outside a SpeakersViewModel parent the plain GlobalIndex is returned.
		/// </summary>
		public override int SrcData
		{
			get
			{
				var resultIndex = Model.GlobalIndex;

				if (!(Parent is SpeakersViewModel speakers))
				{
					return resultIndex;
				}

				// TakeWhile stops at the first way whose GlobalIndex is not lower, so only that
				// leading run is counted; the result depends on Ways being in GlobalIndex order.
				var hiddenIndexes = speakers.Ways.TakeWhile(source => source.GlobalIndex < Model.GlobalIndex).Count(source => source.IsBridgeEnabled.Value || !source.State.IsVisible);
				resultIndex = Model.GlobalIndex - hiddenIndexes;

				return resultIndex;
			}
		}

		/// <summary>
		/// Filled in by UpdateRelativeIndex, which skips hidden ways but, unlike SrcData, still
		/// counts bridged ones.
		/// </summary>
		public int RelativeIndex
		{
			get => m_relativeIndex;
			set
			{
				if (m_relativeIndex != value)
				{
					m_relativeIndex = value;
					OnPropertyChanged();
				}
			}
		}

		public JoinDataRole MyTempRole
		{
			get => m_MyTempRole;
			set
			{
				if (value != m_MyTempRole)
				{
					m_MyTempRole = value;
					OnPropertyChanged();
				}
			}
		}

		public bool IsCandidated
		{
			get => m_IsCandidated;
			set
			{
				if (value != m_IsCandidated)
				{
					m_IsCandidated = value;
					OnPropertyChanged();
				}
			}
		}

		public static IWayCommonProperties SharedProperties => m_sharedProperties ?? (m_sharedProperties = new CommonProperties());

		/// <summary>
		/// The setter is private; the value is only mirrored from the model by setIsInAlarm.
		/// </summary>
		public bool IsInAlarm
		{
			get => m_IsInAlarm;
			private set
			{
				if (value != m_IsInAlarm)
				{
					m_IsInAlarm = value;
					OnPropertyChanged();
				}
			}
		}
		public bool AlarmSynch
		{
			get => m_alarmSynch;
			set
			{
				if (value != m_alarmSynch)
				{
					m_alarmSynch = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// OnModelAssigned resets this to JoinDataRole.Single and resets IsCandidated to false each
		/// time a model is assigned.
		/// </summary>
		public JoinDataRole MyRole
		{
			get => m_MyRole;
			set
			{
				if (value != m_MyRole)
				{
					m_MyRole = value;
					OnPropertyChanged();
				}
			}
		}

		public JoinDataRole MyRealRole
		{
			get => m_myRealRole;
			set
			{
				if (value != m_myRealRole)
				{
					m_myRealRole = value;
					OnPropertyChanged();
				}
			}
		}


		public MeterViewModel VMeterPeak { get; private set; }

		public MeterViewModel VMeterRms { get; private set; }

		public int WayIndex
		{
			get => m_WayIndex;
			set
			{
				if (value != m_WayIndex)
				{
					m_WayIndex = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Returns the input processing line that has this way's GlobalIndex, but only when that
		/// index is below the line count minus three. With 11 lines, indexes 0 to 7 qualify. A root
		/// that is not a Flexa, or a line of another type, yields null.
		/// </summary>
		private SourceSelectorSignalProcessingLine GetProcessingLine
		{
			get
			{
				if (!(RootEntity is Flexa flexa))
				{
					return null;
				}

				if (flexa.InputSource.ProcessingLines.Count - 3 > Model.GlobalIndex)
				{
					return flexa.InputSource.ProcessingLines[Model.GlobalIndex] as SourceSelectorSignalProcessingLine;
				}

				return null;
			}
		}

		/// <summary>
		/// Null whenever GetProcessingLine finds no matching line.
		/// </summary>
		public SourceSelector GetSourceSelector => GetProcessingLine?.SourceSelector;

		/// <summary>
		/// These component view models are not stored here; each read asks ViewModelManager again
		/// with the model's current component.
		/// </summary>
		public SimplePilotToneBlockViewModel NominalImpedanceSlow => ViewModelManager.GetViewModel<SimplePilotToneBlockViewModel>(Model.LoadDetect);

		/// <summary>
		/// Null when the way has no LoadDetect block.
		/// </summary>
		public RemoteComponent<bool> IsNominalImpedanceValid => Model.LoadDetect?.IsNotValid;

		public GainReductionMeterViewModel SoaGainReductionCurrentPeakSdLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.SoaGainReductionCurrentPeakSdLimiter);

		public GainReductionMeterViewModel SoaGainReductionVoltageHfLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.SoaGainReductionVoltageHfLimiter);


		public GainReductionMeterViewModel SoaGainReductionPowerLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.SoaGainReductionPowerLimiter);

		public GainReductionMeterViewModel SoaGainReductionCurrentRmsLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.SoaGainReductionCurrentRmsLimiter);

		public GainReductionMeterViewModel SoaGainReductionCurrentClampLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.SoaGainReductionCurrentClampLimiter);

		public GainReductionMeterViewModel SoaGainReductionThermalLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.SoaGainReductionThermalLimiter);

		public GainReductionMeterViewModel UserGainReductionCurrentLimiterRms => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.UserGainReductionCurrentLimiterRms);

		public GainReductionMeterViewModel UserGainReductionPowerLimiter => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.UserGainReductionPowerLimiter);

		public GainReductionMeterViewModel UserGainReductionVoltageLimiterPeak => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.UserGainReductionVoltageLimiterPeak);

		public GainReductionMeterViewModel UserGainReductionVoltageLimiterRms => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.UserGainReductionVoltageLimiterRms);

		public RemoteComponent<DipSwitch> ZDipSwitch => Model.ZDipSwitch;

		public EqualizerViewModel Equalizer { get; private set; }

		public MeterViewModel NominalImpedance => ViewModelManager.GetViewModel<MeterViewModel>(Model.NominalImpedance);

		public GainReductionMeterViewModel TotalGainReduction => ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.TotalGainReduction);

		public SpeakerViewModel Speaker => ViewModelManager.GetViewModel<SpeakerViewModel>(Model.Speaker);

		public DampingControlBlockViewModel DampingControl => ViewModelManager.GetViewModel<DampingControlBlockViewModel>(Model.DampingControl);

		public StringComponentViewModel Name => ViewModelManager.GetViewModel<StringComponentViewModel>(Model.Name);

		public LiveImpedanceChannelViewModel LiveImpedance => ViewModelManager.GetViewModel<LiveImpedanceChannelViewModel>(Model.LiveImpedance);

		public EnableViewModel IsBridgeEnabled => ViewModelManager.GetViewModel<EnableViewModel>(Model.IsBridgeEnabled);

		public WayStateComponentViewModel State => ViewModelManager.GetViewModel<WayStateComponentViewModel>(Model.State);

		/// <summary>
		/// Returns null when the way is not bridged. Bindings learn of changes through
		/// WayViewModel_PropertyChanged, which raises this property's name when BridgedWay changes.
		/// </summary>
		public WayViewModel BridgedWayViewModel
		{
			get
			{
				var model = Model;

				if (model.BridgedWay is null)
				{
					return null;
				}

				return ViewModelManager.GetViewModel<WayViewModel>(model.BridgedWay);
			}
		}

		/// <summary>
		/// Passes the model value straight through; OnModelPropertyChanged raises the notification
		/// when OverallGroupMute changes.
		/// </summary>
		public bool IsOverallGroupMuteWithUnmutedEq => Model.OverallGroupMute;

		/// <summary>
		/// Starts false and becomes true only at the end of a successful OnModelAssigned or through
		/// EnableDetailButtons.
		/// </summary>
		public bool DetailsButtonEnableState
		{
			get => m_detailsButtonEnableState;
			set
			{
				if (m_detailsButtonEnableState != value)
				{
					m_detailsButtonEnableState = value;
					OnPropertyChanged();
				}
			}
		}

		private void CommonProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// Attached to the way and also to the root's PowerSupply and Digi objects, so a matching
		/// property name raised by any of them runs the same branch. setIsInAlarm always reads the
		/// alarm from the way itself.
		/// </summary>
		private void WayViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Way.HasDiagnosticAlarm))
			{
				setIsInAlarm();
				return;
			}
			
			if (e.PropertyName == nameof(Way.BridgedWay))
			{
				OnPropertyChanged(nameof(BridgedWayViewModel));
			}
		}

		/// <summary>
		/// The base handler runs first. A Speaker change re-announces Items so bound tab views
		/// refresh.
		/// </summary>
		protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnModelPropertyChanged(sender, e);

			if (e.PropertyName == nameof(Way.Speaker))
			{
				OnPropertyChanged(nameof(Items));
				return;
			}
			
			if (e.PropertyName == nameof(Way.OverallGroupMute))
			{
				OnPropertyChanged(nameof(IsOverallGroupMuteWithUnmutedEq));
			}
		}

		/// <summary>
		/// Copies the model's alarm flag to IsInAlarm and to the Diagnostic tab's view model. The
		/// tab item is null until OnModelAssigned builds it, and its view model may still be unset,
		/// hence the early return.
		/// </summary>
		private void setIsInAlarm()
		{
			var w = Model;

			if (w is null)
			{
				return;
			}
			IsInAlarm = w.HasDiagnosticAlarm;
			
			if (m_gpoViewModel?.ViewModel == null)
			{
				return;
			}

			m_gpoViewModel.ViewModel.IsInAlarm = w.HasDiagnosticAlarm;
		}

		/// <summary>
		/// Detaches every handler OnModelAssigned may have attached, then disposes the tab items
		/// and meters this instance created before the base cleanup runs. Root-level handlers are
		/// skipped when the root or one of its parts is null.
		/// </summary>
		protected override void DisposeComponents()
		{
			var way = Model;
			if (way != null)
			{
				var flexa = way.RootEntity;

				way.PropertyChanged -= WayViewModel_PropertyChanged;
				if (flexa != null)
				{
					var privomex = flexa.PowerSupply;

					if (privomex != null)
					{
						privomex.PropertyChanged -= WayViewModel_PropertyChanged;
					}

					var digi = flexa.Digi;
					
					if (digi != null)
					{
						digi.PropertyChanged -= WayViewModel_PropertyChanged;
					}

					var harmonica = flexa.Harmonica;
					if (harmonica != null)
					{
						harmonica.PropertyChanged -= harmonica_PropertyChanged;
						harmonica.IsEnabled.PropertyChanged -= harmonicaIsEnabled_PropertyChanged;
					}
				}

				// The limiter flags are detached unconditionally, whether or not the device
				// model's interfaces caused them to be attached.
				way.SupportsVRmsLimiter.PropertyChanged -= supportsLimiterChanged;

				way.SupportsVPeakLimiter.PropertyChanged -= supportsLimiterChanged;

				way.SupportsClipLimiter.PropertyChanged -= supportsLimiterChanged;

				way.SupportsTruePowerLimiter.PropertyChanged -= supportsLimiterChanged;

				way.SupportsCurrentLimiter.PropertyChanged -= supportsLimiterChanged;

				way.SupportsDamping.PropertyChanged -= SupportsDamping_PropertyChanged;

				way.SupportsLiveImpedance.PropertyChanged -= SupportsLiveImpedance_PropertyChanged;

				way.SupportsDiagnostic.PropertyChanged -= SupportsDiagnostic_PropertyChanged;
			}

			Equalizer?.Dispose();

			m_gpoViewModel?.Dispose();

			m_liveImpViewModel?.Dispose();

			m_dampingViewModel?.Dispose();

			m_limitersViewModel?.Dispose();

			VMeterPeak?.Dispose();

			VMeterRms?.Dispose();

			base.DisposeComponents();
		}

		/// <summary>
		/// Counts hidden ways ahead of this one by GlobalIndex and subtracts them. With ways 0 to 3
		/// and way 1 hidden, way 3 gets RelativeIndex 2. A way whose parent is not a
		/// SpeakersViewModel keeps its old value.
		/// </summary>
		public void UpdateRelativeIndex()
		{
			if (!(Parent is SpeakersViewModel speakers))
			{
				return;
			}

			var hiddenIndexes = speakers.Ways.TakeWhile(source => source.GlobalIndex < GlobalIndex).Count(source => !source.State.IsVisible);
			RelativeIndex = GlobalIndex - hiddenIndexes;
		}

		/// <summary>
		/// Runs after DisposeComponents has disposed these objects and drops the references so they
		/// are not used again.
		/// </summary>
		protected override void DisposeReferences()
		{
			Equalizer = null;

			m_gpoViewModel = null;

			m_liveImpViewModel = null;

			m_dampingViewModel = null;

			m_limitersViewModel = null;

			VMeterPeak = null;

			VMeterRms = null;

			base.DisposeReferences();
		}

		/// <summary>
		/// If the way has no root entity this returns before subscribing or building tabs. Items
		/// then holds only what the base added, DetailsButtonEnableState stays false and the alarm
		/// is not mirrored.
		/// </summary>
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			var way = Model;

			var flexa = way.RootEntity;

			if (flexa == null)
			{
				return;
			}

			way.PropertyChanged += WayViewModel_PropertyChanged;

			flexa.PowerSupply.PropertyChanged += WayViewModel_PropertyChanged;

			flexa.Digi.PropertyChanged += WayViewModel_PropertyChanged;

			// The equalizer is the way's block whose Id is "eq"; the next line assigns its Mute,
			// so that block is expected to exist.
			Equalizer = ViewModelManager.GetViewModel<EqualizerViewModel>(way.Blocks.FirstOrDefault(x => x.Id == "eq"));

			Equalizer.Mute = ViewModelManager.GetViewModel<MuteViewModel>(way.Mute.Mute);

			VMeterPeak = ViewModelManager.GetViewModel<MeterViewModel>(way.Output.VPeak);

			VMeterRms = ViewModelManager.GetViewModel<MeterViewModel>(way.Output.VRms);

			MyRole = JoinDataRole.Single;

			IsCandidated = false;

			// All optional tab items are created here, even ones not shown yet, so the change
			// handlers can add or insert them later.
			m_gpoViewModel = new Item<GpoProcessingLineViewModel>
			{
				Description = "Diagnostic",
				Model = way
			};

			// Eq is added before any optional tab. The later insert positions (2 for Damping, 2 or
			// 3 for Live Imp) count on this order: Eq, Limiters, Damping, Live Imp, Diagnostic.
			Items.Add(new Item<OutputEqViewModel>
			{
				Description = "Eq",
				Model = way
			});

			m_limitersViewModel = new Item<OutputLimitersViewModel>
			{
				Description = "Limiters",
				Model = way
			};

			m_dampingViewModel = new Item<DampingControlBlockViewModel>
			{
				Description = "Damping",
				Model = way.DampingControl
			};

			m_liveImpViewModel = new Item<LiveImpedanceChannelViewModel>
			{
				Description = "Live Imp",
				Model = way.LiveImpedance
			};

			// Removing before adding keeps one subscription per handler if a model is assigned
			// again.
			way.SupportsVRmsLimiter.PropertyChanged -= supportsLimiterChanged;
			way.SupportsVRmsLimiter.PropertyChanged += supportsLimiterChanged;

			way.SupportsVPeakLimiter.PropertyChanged -= supportsLimiterChanged;
			way.SupportsVPeakLimiter.PropertyChanged += supportsLimiterChanged;

			way.SupportsClipLimiter.PropertyChanged -= supportsLimiterChanged;
			way.SupportsClipLimiter.PropertyChanged += supportsLimiterChanged;

			var harmonica = flexa.Harmonica;
			if (harmonica != null)
			{
				harmonica.PropertyChanged -= harmonica_PropertyChanged;
				harmonica.PropertyChanged += harmonica_PropertyChanged;

				harmonica.IsEnabled.PropertyChanged -= harmonicaIsEnabled_PropertyChanged;
				harmonica.IsEnabled.PropertyChanged += harmonicaIsEnabled_PropertyChanged;
			}

			// The true-power and current limiter flags are watched only when the device model
			// implements the matching interface, which is the same test showLimiters applies.
			if (flexa.Model is ISupportTruePowerLimiter)
			{
				way.SupportsTruePowerLimiter.PropertyChanged -= supportsLimiterChanged;
				way.SupportsTruePowerLimiter.PropertyChanged += supportsLimiterChanged;
			}

			if (flexa.Model is ISupportCurrentLimiter)
			{
				way.SupportsCurrentLimiter.PropertyChanged -= supportsLimiterChanged;
				way.SupportsCurrentLimiter.PropertyChanged += supportsLimiterChanged;
			}

			if (showLimiters())
			{
				Items.Add(m_limitersViewModel);
			}

			if (flexa.Model is ISupportDampingControl)
			{
				Model.SupportsDamping.PropertyChanged -= SupportsDamping_PropertyChanged;
				Model.SupportsDamping.PropertyChanged += SupportsDamping_PropertyChanged;

				// Damping is shown when its flag is editable and Harmonica is absent, restricted,
				// or not remotely enabled; a null IsEnabled counts as not enabled.
				// isDampingSupported applies the same rule for later updates.
				if (Model.SupportsDamping.EditableState && 
				    (harmonica == null ||
				     harmonica.Restricted ||
				     harmonica.IsEnabled?.RemoteState != true))
				{
					Items.Add(m_dampingViewModel);
				}
			}

			if (flexa.Model is ISupportLiveImpedance)
			{
				Model.SupportsLiveImpedance.PropertyChanged -= SupportsLiveImpedance_PropertyChanged;
				Model.SupportsLiveImpedance.PropertyChanged += SupportsLiveImpedance_PropertyChanged;

				if (Model.SupportsLiveImpedance.EditableState)
				{
					Items.Add(m_liveImpViewModel);
				}
			}

			if (flexa.Model is ISupportDiagnostics)
			{
				Model.SupportsDiagnostic.PropertyChanged -= SupportsDiagnostic_PropertyChanged;
				Model.SupportsDiagnostic.PropertyChanged += SupportsDiagnostic_PropertyChanged;

				if (Model.SupportsDiagnostic.EditableState)
				{
					Items.Add(m_gpoViewModel);
				}
			}

			DetailsButtonEnableState = true;

			// Runs last so the alarm state reaches the Diagnostic item that was just built.
			setIsInAlarm();
		}

		/// <summary>
		/// Limiter and damping visibility both depend on Harmonica's Restricted flag and enable
		/// state, so either change re-evaluates both tabs.
		/// </summary>
		private void harmonica_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(HarmonicaBlock.Restricted))
			{
				updateLimiters();
				updateDamping();
			}
		}

		private void harmonicaIsEnabled_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(RemoteComponent<bool>.RemoteState))
			{
				updateLimiters();
				updateDamping();
			}
		}

		/// <summary>
		/// Shows the limiters tab when any of the VPeak, VRms or Clip flags is editable. Otherwise
		/// an editable true-power or current limiter shows it unless Harmonica exists, is
		/// unrestricted and is remotely enabled. For example, with only the current limiter
		/// editable and Harmonica restricted, the result is true.
		/// </summary>
		private bool showLimiters()
		{
			var w = Model;
			var flexa = w?.RootEntity;
			if (flexa == null)
			{
				return false;
			}

			if (!w.SupportsVPeakLimiter.EditableState &&
			    !w.SupportsVRmsLimiter.EditableState &&
			    !w.SupportsClipLimiter.EditableState)
			{
				if (flexa.Model is ISupportTruePowerLimiter && w.SupportsTruePowerLimiter.EditableState)
				{
					var harm = flexa.Harmonica;
					// The first pattern matches a null or restricted Harmonica, the second a null
					// IsEnabled or a RemoteState that is not true. If neither matches, control
					// falls through to the current limiter check.
					if (harm is not { Restricted: false } || harm.IsEnabled is not { RemoteState: true })
					{
						return true;
					}
				}

				if (flexa.Model is ISupportCurrentLimiter && w.SupportsCurrentLimiter.EditableState)
				{
					var harm = flexa.Harmonica;
					return harm is not { Restricted: false, IsEnabled.RemoteState: true };
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Only EditableState changes affect tab visibility; other property names are ignored.
		/// </summary>
		private void supportsLimiterChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(RemoteableComponent<bool>.EditableState))
			{
				return;
			}
			
			updateLimiters();
		}

		/// <summary>
		/// Does nothing before OnModelAssigned creates the item. A re-shown limiters tab is
		/// appended at the end, so it can land after tabs added in the meantime. The Contains check
		/// prevents duplicates.
		/// </summary>
		private void updateLimiters()
		{
			var limitersViewItem = m_limitersViewModel;
			if(limitersViewItem == null)
			{
				return;
			}

			if (showLimiters())
			{
				if (!Items.Contains(limitersViewItem))
				{
					Items.Add(limitersViewItem);
				}
			}
			else
			{
				Items.Remove(limitersViewItem);
			}
		}

		/// <summary>
		/// Adds or removes the Diagnostic tab to follow the editable flag. It is appended, so it
		/// stays last only if nothing is added after it.
		/// </summary>
		private void SupportsDiagnostic_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
			{
				if (m_gpoViewModel != null)
				{
					if (Model.SupportsDiagnostic.EditableState)
					{
						if (!Items.Contains(m_gpoViewModel))
						{
							Items.Add(m_gpoViewModel);
						}
					}
					else
					{
						Items.Remove(m_gpoViewModel);
					}
				}
			}
		}

		private void SupportsLiveImpedance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
			{
				if (m_liveImpViewModel != null)
				{
					if (Model.SupportsLiveImpedance.EditableState)
					{
						if (!Items.Contains(m_liveImpViewModel))
						{
							// The positions are fixed rather than looked up: 3 leaves room for Eq,
							// Limiters and Damping, otherwise 2. Math.Min clamps to the end, so
							// with only Eq present and no damping, 2 becomes 1.
							var index = isDampingSupported() ? 3 : 2;

							index = Math.Min(index, Items.Count);
							Items.Insert(index, m_liveImpViewModel);
						}
					}
					else
					{
						Items.Remove(m_liveImpViewModel);
					}
				}
			}
		}

		/// <summary>
		/// Returns false whenever an active Harmonica (present, unrestricted, remotely enabled)
		/// overrides damping. Otherwise it follows the SupportsDamping editable flag on devices
		/// whose model supports damping control.
		/// </summary>
		private bool isDampingSupported()
		{
			var flexa = Model.RootEntity;

			if (flexa != null &&
			    flexa.Model is ISupportDampingControl)
			{
				var harmonica = flexa.Harmonica;
				if (harmonica != null &&
				    harmonica.Restricted == false &&
				    harmonica.IsEnabled?.RemoteState == true)
				{
					return false;
				}
				return Model.SupportsDamping.EditableState;
			}

			return false;
		}

		/// <summary>
		/// Inserts the Damping tab at position 2, after Eq and Limiters, clamped to the list
		/// length; the Contains check prevents a second copy.
		/// </summary>
		private void updateDamping()
		{
			if (isDampingSupported())
				{
					if (!Items.Contains(m_dampingViewModel))
					{
						var index = Math.Min(2, Items.Count);
						Items.Insert(index, m_dampingViewModel);
					}
				}
			else
				{
					Items.Remove(m_dampingViewModel);
				}
		}


		private void SupportsDamping_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
			{
				if (m_dampingViewModel != null)
				{
					updateDamping();
				}
			}
		}

		public void DisableDetailsButtons()
		{
			DetailsButtonEnableState = false;
		}

		public void EnableDetailButtons()
		{
			DetailsButtonEnableState = true;
		}

		/// <summary>
		/// Only the first newly selected item is checked. Selecting the Live Imp tab refreshes its
		/// graph and starts the refresh timer, and any other tab stops it, so the timer runs only
		/// while that tab is visible. Nothing happens while the view model is disposing or
		/// disposed.
		/// </summary>
		public void OnTabChanged(SelectionChangedEventArgs selectionChangedEventArgs)
		{
			if (selectionChangedEventArgs.AddedItems.Count <= 0 || Disposed || Disposing)
			{
				return;
			}

			if (Model == null)
			{
				return;
			}

			if (selectionChangedEventArgs.AddedItems[0] is Item<LiveImpedanceChannelViewModel>)
			{
				LiveImpedance.RefreshGraph();
				LiveImpedance.StartTimerForGraphRefresh();
			}
			else
			{
				LiveImpedance.StopTimerForGraphRefresh();
			}

			// Marking the routed event handled keeps it from bubbling further up the visual tree.
			selectionChangedEventArgs.Handled = true;
		}
	}
}
