/*
 * Presents one ISpeakerMate for display and relays its property changes under the same names. It
 * shows "N/A" in place of empty brand, model and serial strings, and shows the id as hex. It keeps
 * its own Position copy. Position and distance changes call back into the owning line so it
 * reorders its mates, and blink changes are forwarded to the manager. The raw measured voltage is
 * compared with the manager's MinMeasuredVoltage to set IsCarrierVoltageLow, and it is exposed
 * converted from peak to RMS. The subscriptions made in the constructor are removed on disposal.
 */
using Armonia.UI.ViewModels.Localization;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
	public class SpeakerMateWrapper : DisposablePropertyChangedBase
	{
		private bool m_isCarrierVoltageLow;

		private uint m_position;

		private uint m_sortedIndex;

		private double m_voltageMeasured;

		public string BrandName { get { return !string.IsNullOrEmpty(Mate.BrandName) ? Mate.BrandName : "N/A"; } }

		public double Distance { get { return Mate.Distance; } }

		public FirmwareVersion FirmwareVersion { get { return Mate.FirmwareVersion; } }

		public string Id { get { return Mate.Id.ToHexString(); } }

		public bool IsBlinking { get { return Mate.IsBlinking; } }

		public bool IsCarrierVoltageLow
		{
			get { return m_isCarrierVoltageLow; }
			private set { SetPropertyValueWithPropertyEvents(value, ref m_isCarrierVoltageLow, "IsCarrierVoltageLow"); }
		}

		public bool IsLost { get { return Mate.IsLost; } }

		public SpeakerMateLineWrapper Line { get; }

		public ISpeakerMate Mate { get; }

		public string ModelName { get { return !string.IsNullOrEmpty(Mate.ModelName) ? Mate.ModelName : "N/A"; } }

		public uint Position
		{
			get { return m_position; }
			set
			{
				// The line is asked to reorder only when the stored value actually changed.
				// Setting this property changes only the wrapper's copy, not Mate.Position.
				if (SetPropertyValueWithPropertyEvents(value, ref m_position, "Position"))
				{
					Line.OnMatePositionChanged();
				}
			}
		}

		public string SerialNumber { get { return !string.IsNullOrEmpty(Mate.SerialNumber) ? Mate.SerialNumber : "N/A"; } }

		public uint SortedIndex
		{
			get { return m_sortedIndex; }
			set { SetPropertyValueWithPropertyEvents(value, ref m_sortedIndex, "SortedIndex"); }
		}

		public string SpeakerSerialNumber { get { return Mate.SpeakerSerialNumber; } }

		public double VoltageMeasured
		{
			get { return m_voltageMeasured; }
			private set { SetPropertyValueWithPropertyEvents(value, ref m_voltageMeasured, "VoltageMeasured"); }
		}

		public SpeakerMateWrapper(SpeakerMateLineWrapper line, ISpeakerMate mate)
		{
			Mate = mate;
			Line = line;
			// The field is written directly so that construction does not call
			// Line.OnMatePositionChanged while the line is still building its Mates collection.
			m_position = mate.Position;
			mate.PropertyChanged += mate_PropertyChanged;
			line.Manager.PropertyChanged += manager_PropertyChanged;

			// Computes the initial low-voltage flag and RMS value before any change event arrives.
			updateVoltageCarrierLow();
		}

		private void manager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "MinMeasuredVoltage")
			{
				updateVoltageCarrierLow();
			}
		}

		private void mate_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "BrandName")
			{
				OnPropertyChanged("BrandName");
			}
			else if (e.PropertyName == "ModelName")
			{
				OnPropertyChanged("ModelName");
			}
			else if (e.PropertyName == "SpeakerSerialNumber")
			{
				OnPropertyChanged("SpeakerSerialNumber");
			}
			else if (e.PropertyName == "FirmwareVersion")
			{
				OnPropertyChanged("FirmwareVersion");
			}
			else if (e.PropertyName == "Distance")
			{
				OnPropertyChanged("Distance");
				// Distance is the secondary sort key in the line's ordering, so a distance change
				// can move this mate.
				Line.OnMatePositionChanged();
			}
			else if (e.PropertyName == "IsBlinking")
			{
				OnPropertyChanged("IsBlinking");
				Line.Manager.OnMateBlinkChanged();
			}
			else if (e.PropertyName == "IsLost")
			{
				OnPropertyChanged("IsLost");
			}
			else if (e.PropertyName == "Position")
			{
				// Goes through the setter, so the line reorders only if the mate's position
				// differs from the copy held here.
				Position = Mate.Position;
			}
			else if(e.PropertyName == "VoltageMeasured")
			{
				updateVoltageCarrierLow();
			}
		}

		private void updateVoltageCarrierLow()
		{
			// The threshold test uses the raw peak value, while the VoltageMeasured property shown
			// to bindings holds the RMS conversion.
			IsCarrierVoltageLow = Mate.VoltageMeasured < Line.Manager.MinMeasuredVoltage;
			VoltageMeasured = DalroVio.Mathematics.ConversionHelper.VPeakToVRms(Mate.VoltageMeasured);
		}

		protected override void DisposeManagedResources()
		{
			Line.Manager.PropertyChanged -= manager_PropertyChanged;
			Mate.PropertyChanged -= mate_PropertyChanged;
			base.DisposeManagedResources();
		}
	}
}
