/*
 * Edits the frequency, magnitude and phase ranges and the grid space counts of two ZoomEntry
 * plots. The protected constructor reads the starting ranges from the entries' bounds: frequency
 * from Left/Right of the magnitude entry, and magnitude and phase from Top/Bottom. Each range
 * setter clamps against its partner and then calls Apply, which rebuilds both rectangles and
 * pushes them to the entries, so edits show at once. The public constructor also keeps a snapshot
 * of the starting values, which ResotreInitialSettings and Cancel write back; Ok applies and
 * closes.
 */
using System;
using Caliburn.Micro;
using DalroVio.Graphics;
using DalroVio.Graphics.Windows;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Controls
{
	public class RangeSettingsViewModel : LocalizableScreen
	{
		#region Fields

		/// <summary>
		/// Smallest gap kept between FrequencyMin and FrequencyMax, and the smallest width Apply
		/// passes on.
		/// </summary>
		private const int MIN_FREQ_DIFF = 10;
		/// <summary>
		/// Snapshot of the starting values; it stays null when only the protected constructor ran.
		/// </summary>
		private readonly RangeSettingsViewModel m_initialStatus;
		private readonly ZoomEntry m_magnitude;
		private readonly ZoomEntry m_phase;
		private bool m_enablePhase;
		private double m_frequencyMax;
		private double m_frequencyMin;
		private double m_magnitudeMax;
		private double m_magnitudeMin;
		private int m_magnitudeSpaces;
		private double m_phaseMax;
		private double m_phaseMin;
		private int m_phaseSpaces;
		private int m_zoomSpaces;

		#endregion

		#region Public Properties

		public double MagnitudeMin
		{
			get { return m_magnitudeMin; }
			set
			{
				// A minimum above the current maximum is clamped to it, so with MagnitudeMax 0 a
				// new value of 6 stores 0. An unchanged value skips both Apply and the
				// notification.
				if(value > MagnitudeMax)
					value = MagnitudeMax;

				if (value == m_magnitudeMin)
					return;

				m_magnitudeMin = value;
				Apply();
				NotifyOfPropertyChange("MagnitudeMin");
			}
		}

		public double MagnitudeMax
		{
			get { return m_magnitudeMax; }
			set
			{
				if (value < MagnitudeMin)
					value = MagnitudeMin;

				if (value == m_magnitudeMax)
					return;

				m_magnitudeMax = value;
				Apply();
				NotifyOfPropertyChange("MagnitudeMax");
			}
		}

		public double PhaseMin
		{
			get { return m_phaseMin; }
			set
			{
				if (value > PhaseMax)
					value = PhaseMax;

				if (value == m_phaseMin)
					return;

				m_phaseMin = value;
				Apply();
				NotifyOfPropertyChange("PhaseMin");
			}
		}

		public double PhaseMax
		{
			get { return m_phaseMax; }
			set
			{
				if (value < PhaseMin)
					value = PhaseMin;

				if (value == m_phaseMax)
					return;

				m_phaseMax = value;
				Apply();
				NotifyOfPropertyChange("PhaseMax");
			}
		}

		public double FrequencyMin
		{
			get { return m_frequencyMin; }
			set
			{
				// The minimum stays at least MIN_FREQ_DIFF below the maximum: with FrequencyMax
				// 20000, setting 19995 stores 19990.
				var limitFreqMaxValue = FrequencyMax - MIN_FREQ_DIFF;
				if (value > limitFreqMaxValue)
					value = limitFreqMaxValue;

				if (value == m_frequencyMin)
					return;

				m_frequencyMin = value;
				Apply();
				NotifyOfPropertyChange("FrequencyMin");
			}
		}

		public double FrequencyMax
		{
			get { return m_frequencyMax; }
			set
			{
				var limitFreqMinValue = FrequencyMin + MIN_FREQ_DIFF;
				if (value < limitFreqMinValue)
					value = limitFreqMinValue;

				if (value == m_frequencyMax)
					return;

				m_frequencyMax = value;
				Apply();
				NotifyOfPropertyChange("FrequencyMax");
			}
		}

		/// <summary>
		/// The space counts only notify; they reach the entries at the next Apply, for example
		/// after a bound change, Ok or Cancel.
		/// </summary>
		public int ZoomSpaces
		{
			get { return m_zoomSpaces; }
			set
			{
				if (value == m_zoomSpaces)
					return;

				m_zoomSpaces = value;
				NotifyOfPropertyChange("ZoomSpaces");
			}
		}

		public int MagnitudeSpaces
		{
			get { return m_magnitudeSpaces; }
			set
			{
				if (value == m_magnitudeSpaces)
					return;

				m_magnitudeSpaces = value;
				NotifyOfPropertyChange("MagnitudeSpaces");
			}
		}

		public int PhaseSpaces
		{
			get { return m_phaseSpaces; }
			set
			{
				if (value == m_phaseSpaces)
					return;

				m_phaseSpaces = value;
				NotifyOfPropertyChange("PhaseSpaces");
			}
		}

		public bool EnablePhase
		{
			get { return m_enablePhase; }
			set
			{
				if (value == m_enablePhase)
					return;

				m_enablePhase = value;
				NotifyOfPropertyChange("EnablePhase");
			}
		}

		#endregion

		#region Constructors

		public RangeSettingsViewModel(ZoomEntry magnitudeBounds, ZoomEntry phaseBounds, int zoomSpaces = 8, int magnitudeSpaces = 6, int phaseSpaces = 9, bool enablePhase = true)
			: this(enablePhase, magnitudeBounds, phaseBounds, zoomSpaces, magnitudeSpaces, phaseSpaces)
		{
			// The snapshot is built by the protected constructor from the same arguments, so it
			// holds the starting values and has no snapshot of its own.
			m_initialStatus = new RangeSettingsViewModel(enablePhase, magnitudeBounds, phaseBounds, zoomSpaces, magnitudeSpaces, phaseSpaces);

		}

		protected RangeSettingsViewModel(bool enablePhase, ZoomEntry magnitudeBounds, ZoomEntry phaseBounds, int zoomSpaces, int magnitudeSpaces, int phaseSpaces)
		{
			m_magnitude = magnitudeBounds;
			m_phase = phaseBounds;

			// Top and Bottom are read as min and max, matching Apply, which puts the minimum at Y
			// and the span in the height.
			m_magnitudeMin = m_magnitude.Bounds.Top;
			m_magnitudeMax = m_magnitude.Bounds.Bottom;
			m_phaseMin = m_phase.Bounds.Top;
			m_phaseMax = m_phase.Bounds.Bottom;
			m_frequencyMin = m_magnitude.Bounds.Left;
			m_frequencyMax = m_magnitude.Bounds.Right;
			m_zoomSpaces = zoomSpaces;
			m_magnitudeSpaces = magnitudeSpaces;
			m_phaseSpaces = phaseSpaces;
			m_enablePhase = enablePhase;
		}

		#endregion

		#region Private members

		/// <summary>
		/// All three branches amount to max - min. A span that is zero, negative or NaN, or a case
		/// no branch matches, becomes 1, so Rect never gets a non-positive height. For example,
		/// -60..12 gives 72 and 5..5 gives 1.
		/// </summary>
		private static double calculateHeight(double min, double max)
		{
			double value = 1;

			if (min <= 0 && max >= 0)
				value = Math.Abs(min) + max;
			else if(min >= 0 && max >= 0)
				value = max - min;
			else if(min <= 0 && max <= 0)
				value = Math.Abs(min) - Math.Abs(max);

			if (!(value > 0))
				return 1;

			return value;
		}
		public void Apply()
		{
			// The width is the frequency span but never below MIN_FREQ_DIFF, so 20..20000 gives
			// 19980. Both rectangles share this frequency axis.
			var frequency = FrequencyMax - FrequencyMin;
			var frequencyLimit = frequency > MIN_FREQ_DIFF ? frequency : MIN_FREQ_DIFF;

			Rect magnitudeRect = new Rect(FrequencyMin, MagnitudeMin, frequencyLimit, calculateHeight(MagnitudeMin,MagnitudeMax));
			Rect phaseRect = new Rect(FrequencyMin, PhaseMin, frequencyLimit, calculateHeight(PhaseMin, PhaseMax));

			m_magnitude.UpdateBounds(magnitudeRect, ZoomSpaces, MagnitudeSpaces);
			m_phase.UpdateBounds(phaseRect, ZoomSpaces, PhaseSpaces);
		}

		public void Cancel()
		{
			// Restoring the bounds already calls Apply. The Apply that follows also pushes the
			// spaces, whose setters do not apply anything.
			ResotreInitialSettings();
			Apply();
			TryClose();
		}

		public void Ok()
		{
			// Apply runs before closing so the current space counts, which their setters do not
			// push, reach the entries.
			Apply();
			TryClose();
		}

		public void ResotreInitialSettings()
		{
			// The bounds are written to the fields together, so neither bound is clamped against
			// the other one as it stands at that moment.
			m_frequencyMin = m_initialStatus.FrequencyMin;
			m_frequencyMax = m_initialStatus.FrequencyMax;

			m_magnitudeMin = m_initialStatus.MagnitudeMin;
			m_magnitudeMax = m_initialStatus.MagnitudeMax;

			m_phaseMin = m_initialStatus.PhaseMin;
			m_phaseMax = m_initialStatus.PhaseMax;

			// Apply runs before the notifications so bound views read values already pushed to the
			// entries. The space counts are then set through their setters, which notify only on a
			// change.
			Apply();
			NotifyOfPropertyChange("FrequencyMin");
			NotifyOfPropertyChange("FrequencyMax");
			NotifyOfPropertyChange("MagnitudeMin");
			NotifyOfPropertyChange("MagnitudeMax");
			NotifyOfPropertyChange("PhaseMin");
			NotifyOfPropertyChange("PhaseMax");

			PhaseSpaces = m_initialStatus.PhaseSpaces;
			ZoomSpaces = m_initialStatus.ZoomSpaces;
			MagnitudeSpaces = m_initialStatus.MagnitudeSpaces;
		}

		#endregion
	}
}
