/*
 * Presents one cell of a gain matrix that covers a group of signal links and shows them as a
 * single gain and mute value. Writing BoxValue or BoxMute first turns on advanced mode on each
 * link's root entity, then pushes the value to every link. In relative mode, the box shows an
 * offset that starts at 0, and each link's weight moves by the change in that offset through its
 * own RelativeModeMap. When the links disagree, the box shows Matrix.MinValue or unmuted and
 * raises IsDifferentValues or IsDifferentMutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Extensions;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
	public class MatrixItem:PropertyChangedBase
	{
		public Matrix ParentMatrix { get;private set; }

		//A ogni nodo della matrice associamo un identificatore univoco
		public int GlobalIndex { get; private set; }

		public List<SignalLink> SignalLinks { get; private set; }

		/// <summary>
		/// Holds one map per entry of SignalLinks, built in the constructor; SetValue looks a
		/// link's map up by equality.
		/// </summary>
		public List<RelativeModeMap> RelativeModeMaps { get; set; }

		bool m_isPopupOpen;
		public bool IsPopupOpen
		{
			get { return m_isPopupOpen; }
			set
			{
				if (Equals(value, m_isPopupOpen))
					return;

				m_isPopupOpen = value;
				NotifyOfPropertyChange(() => IsPopupOpen);
			}
		}

	    bool m_isUpdating;
		public bool IsUpdating
		{
			get { return m_isUpdating; }
			set
			{
				if (m_isUpdating.Equals(value))
					return;

				m_isUpdating = value;
				NotifyOfPropertyChange(() => IsUpdating);
			}
		}

		string m_boxDescription;
		public string BoxDescription
		{
			get { return m_boxDescription; }
			set
			{
				if (m_boxDescription == value)
					return;

				m_boxDescription = value;
				NotifyOfPropertyChange(() => BoxDescription);
			}
		}

		double m_boxValue;
		public double BoxValue
		{
			get { return m_boxValue; }
			set
			{
				// If the box already shows Matrix.MinValue and the links differ, assigning
				// Matrix.MinValue again still reaches the links and sets them all to that value.
				if (m_boxValue.Equals(value))
				{
					//// value is equal to current value.
					//// exceptional case: initialization with matrix in relative mode
					if (!m_boxValue.Equals(Matrix.MinValue) || !value.Equals(Matrix.MinValue))
						return;
				}

				// Raised for the whole write, so bound views can tell that the links are being
				// changed by this box.
				IsUpdating = true;

				//Coerced clip gain values caused by BoxValue, to fit existing limits.
				double minGain = Matrix.MinValue;
				double maxGain = Matrix.MaxValue;

				// Relative offsets are limited to ±12; absolute values are limited to the matrix
				// range.
				if (Matrix.RelativeMode)
				{
					minGain = -12.0;
					maxGain = 12.0;

					//Finer-grained limit adjustment for relative boxes
					if (value > maxGain)
						value = maxGain;
					else if (value < minGain)
						value = minGain;
				}
				else
				{
					if (minGain > value)
						value = minGain;
					else if (value > maxGain)
						value = maxGain;
				}

				m_boxValue = value;

				// Runs before the links are written, so a root entity that had advanced mode off
				// is reset before the new weights land on it.
				enableAdvancedMode();

				SignalLinks.ForEach((f) => { SetValue(f, value); });

				NotifyOfPropertyChange(() => BoxValue);
				// Every link now holds the same value, so the mixed-values marker is cleared.
				IsDifferentValues = false;
				IsUpdating = false;
			}
		}

		bool m_boxMute;
		public bool BoxMute
		{
			get { return m_boxMute; }
			set
			{
				if (m_boxMute == value)
					return;

				IsUpdating = true;

				m_boxMute = value;
				enableAdvancedMode();
                

				SignalLinks.ForEach((f) =>
				{
					f.MuteState.EditableState = value;
				});

				NotifyOfPropertyChange(() => BoxMute);
				IsDifferentMutes = false;

				IsUpdating = false;
			}
		}

		bool m_isMismatch;
		public bool IsMismatch
		{
			get { return m_isMismatch; }
			set
			{
				if (m_isMismatch == value)
					return;
				m_isMismatch = value;

				NotifyOfPropertyChange(()=> IsMismatch);
			}
		}

		bool m_isDifferentValues;
		public bool IsDifferentValues
		{
			get { return m_isDifferentValues; }
			set
			{
				if (m_isDifferentValues == value)
					return;

				m_isDifferentValues = value;
				NotifyOfPropertyChange(() => IsDifferentValues);
			}
		}

		bool m_isDifferentMutes;
		public bool IsDifferentMutes
		{
			get { return m_isDifferentMutes; }
			set
			{
				if (m_isDifferentMutes == value)
					return;

				m_isDifferentMutes = value;
				NotifyOfPropertyChange(() => IsDifferentMutes);
			}
		}

		public MatrixItem(Matrix parentMatrix, int key, IEnumerable<SignalLink> links)
		{
			ParentMatrix = parentMatrix;
			GlobalIndex = key;

			SignalLinks = links.ToList();
			// Each map snapshots its link's current weight as the base for later relative edits.
			RelativeModeMaps = SignalLinks.ToList().Select(ss => new RelativeModeMap(ss)).ToList();

            UpdateBoxValuesForMode();
		}

		/// <summary>
		/// Returns the shared weight when all links agree; otherwise it flags the mix and falls
		/// back to Matrix.MinValue.
		/// </summary>
		private double GetBoxValueFromSignalLinks()
		{
			if( SignalLinks.Select(ss => ss.Weight.EditableState).AllTheSame<double>()) 
				return SignalLinks.First().Weight.EditableState;

			IsDifferentValues = true;
			return Matrix.MinValue;
		}

		private bool GetBoxMuteFromSignalLinks() 
		{
			if( SignalLinks.Select(ss => ss.MuteState.EditableState ).AllTheSame())
				return SignalLinks.First().MuteState.EditableState;

			IsDifferentMutes = true;
			return false;
		}

		private void SetValue(SignalLink signal, double value)
		{
			// In relative mode, the link's weight becomes its map's base plus the box offset, not
			// the raw value.
			var relativeMaps = RelativeModeMaps.Where(s => s.SignalLink.Equals(signal));

			//Default behaviour
			if (!Matrix.RelativeMode)
			{
				signal.Weight.EditableState = value;

				// In absolute mode, the maps are re-based on the new weight, so a later switch to
				// relative mode starts from it.
				relativeMaps.ForEach(f =>
				{
					f.RefreshInternalValue();
				});
			}
			else
			{
				//In Relative mode we need to add the value and not to set it
				signal.Weight.EditableState = relativeMaps.First().GetValue(value);
			}
		}

		private void enableAdvancedMode()
		{
			// For each root entity whose advanced flag exists and is off, parameters are reset and
			// then the flag is set.
			var models = SignalLinks.Select(ss => (ISupportSpeakerMatrix)ss.RootEntity).ToList();

			foreach (var model in models)
			{
				if (model.AdvancedModeEnable != null && !model.AdvancedModeEnable.EditableState)
				{
					model.ResetAdvancedMatrixParameters();
					model.AdvancedModeEnable.EditableState = true;
				}
			}
		}

		#region Public methods

		/// <summary>
		/// Clamps, assigns through BoxValue so the links are updated, and closes the popup.
		/// </summary>
		public void SetGain(double value)
		{
			double minValue = Matrix.MinValue;
			double maxValue = Matrix.RelativeMode ? 12.0 : Matrix.MaxValue;
			value = Math.Clamp(value, minValue, maxValue);

			BoxValue = value;

			IsPopupOpen = false;
		}

		public void UpdateBoxValuesForMode()
		{
            // Writes the backing fields directly, so the links are not changed; in relative mode
            // the box restarts at offset 0, unmuted.
            m_boxValue = Matrix.RelativeMode ? 0.0 : GetBoxValueFromSignalLinks();
            m_boxMute = Matrix.RelativeMode ? false : GetBoxMuteFromSignalLinks();

            NotifyOfPropertyChange(() => BoxValue);
            NotifyOfPropertyChange(() => BoxMute);

			// Re-bases every map on the links' current weights, so relative deltas start fresh.
			RelativeModeMaps.ForEach((f) => { f.RefreshInternalValue(); });

            // Recomputes both markers, which are always false in relative mode.
            IsDifferentValues = !Matrix.RelativeMode && !SignalLinks.Select(ss => ss.Weight.EditableState).AllTheSame();
            IsDifferentMutes = !Matrix.RelativeMode && !SignalLinks.Select(ss => ss.MuteState.EditableState).AllTheSame();
		}

		public void OnBoxAdvancedClick()
		{
			IsPopupOpen = !IsPopupOpen;
		}

		#endregion

		public class RelativeModeMap
		{
			private double m_value;

			public SignalLink SignalLink { get; private set; }

			public double LastValueAdded { get; private set; }

			public RelativeModeMap(SignalLink signalLink)
			{
				SignalLink = signalLink;
				RefreshInternalValue();
			}

			/// <summary>
			/// Applies only the change since the last call. With a weight of -6, GetValue(3)
			/// returns -3, and GetValue(5) then adds 2 and returns -1. The running total is kept
			/// unclamped; only the returned value is clamped to the matrix range.
			/// </summary>
			public double GetValue(double value) 
			{
				double currentVal = value - LastValueAdded;        
				LastValueAdded = value;
				m_value = m_value + currentVal;                
				return m_value.Clamp(Matrix.MinValue, Matrix.MaxValue);
			}

			/// <summary>
			/// Sets the base to the link's current weight and the offset back to 0.
			/// </summary>
			public void RefreshInternalValue() 
			{
				m_value = SignalLink.Weight.EditableState;
				LastValueAdded = 0;
			}
		}
	}
}
