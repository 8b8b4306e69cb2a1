/*
 * Runs a three-step confirmation wizard (choose mode, speaker-mate details, final warning) before
 * a measurement starts. The constructor scans the items once to find which measurements are
 * possible and whether verification is allowed. SignalNext and SignalBack move Step, and each
 * change of Step or of a relevant option recomputes CanNext through updateCanNext. Confirming on
 * the final step sets Confirmed and closes the screen, so a caller reads Confirmed after the
 * dialog ends.
 */
using System;
using System.Collections.Generic;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart
{
	public class MeasureConfirmationDialog: BaseScreen
	{
		#region Fields

		private bool m_isVerification = true;
		private bool m_measureImpedance;
		private bool m_measureSpeakerMate;
		private bool m_shouldReferenceCabinetOrientation;
		private bool m_shouldReferenceSPL;
		private bool m_shouldReferenceTemperature;
		private MeasureConfirmationStep m_step = MeasureConfirmationStep.ChooseMode;
		private bool m_canNext;

		#endregion

		#region Properties

		public bool CanDoVerification { get; } = true;
		public bool AnySpeakerMateInSystem { get; }

		public bool CanNext
		{
			get => m_canNext;
			private set => this.SetPropertyValueWithPropertyEvents(value, ref m_canNext);
		}

		public int ChannelsCount { get; }

		public bool Confirmed { get; private set; }
		public bool HasImpedance { get; }
		public bool HasSpeakerMate { get; }

		public bool IsVerification
		{
			get => m_isVerification;
			set => this.SetPropertyValueWithPropertyEvents(value, ref m_isVerification);
		}

		public bool MeasureImpedance
		{
			get => m_measureImpedance;
			set
			{
				if(this.SetPropertyValueWithPropertyEvents(value, ref m_measureImpedance))
				{
					updateCanNext();
				}
			}
		}

		public bool MeasureSpeakerMate
		{
			get => m_measureSpeakerMate;
			set
			{
				if(this.SetPropertyValueWithPropertyEvents(value, ref m_measureSpeakerMate))
				{
					updateCanNext();
				}
			}
		}

		public bool ShouldReferenceCabinetOrientation
		{
			get => m_shouldReferenceCabinetOrientation;
			set
			{
				if(this.SetPropertyValueWithPropertyEvents(value, ref m_shouldReferenceCabinetOrientation))
				{
					updateCanNext();
				}
			}
		}

		public bool ShouldReferenceSPL
		{
			get => m_shouldReferenceSPL;
			set
			{
				if(this.SetPropertyValueWithPropertyEvents(value, ref m_shouldReferenceSPL))
				{
					updateCanNext();
				}
			}
		}

		public bool ShouldReferenceTemperature
		{
			get => m_shouldReferenceTemperature;
			set
			{
				if(this.SetPropertyValueWithPropertyEvents(value, ref m_shouldReferenceTemperature))
				{
					updateCanNext();
				}
			}
		}

		public MeasureConfirmationStep Step
		{
			get => m_step;
			private set
			{
				if(this.SetPropertyValueWithPropertyEvents(value, ref m_step))
				{
					updateCanNext();
				}
			}
		}

		#endregion

		/// <summary>
		/// Writes the option fields directly rather than through the property setters, so no change
		/// events or updateCanNext calls fire per item; the single updateCanNext call at the end
		/// sets the initial CanNext.
		/// </summary>
		public MeasureConfirmationDialog(IEnumerable<DiagnosableItem> items, bool anySpeakerMateInSystem)
		{
			AnySpeakerMateInSystem = anySpeakerMateInSystem;

			foreach(var item in items)
			{
				if(item is SingleSpeakerMate)
				{
					HasSpeakerMate = true;
					m_measureSpeakerMate = true;
				}
				else if(item is SingleSpeakerable { SupportsImpedance: true })
				{
					HasImpedance = true;
					m_measureImpedance = true;
				}

				var referenceData = item.ReferenceMeasureData;
				// A missing reference measurement counts as not passed, so one item without a
				// passed reference turns verification off for the whole dialog.
				if(referenceData?.Result != DiagnosticsMeasureResult.Pass)
				{
					CanDoVerification = false;
					m_isVerification = false;
				}

				// Counts every item, including items that are neither speaker-mate nor
				// impedance-capable.
				ChannelsCount++;
			}

			updateCanNext();
		}

		/// <summary>
		/// Decides whether the current step may advance, e.g. on SpeakerMateDetails with SPL,
		/// orientation and temperature all false, CanNext is false until one of them is ticked.
		/// </summary>
		private void updateCanNext()
		{
			switch(Step)
			{
				case MeasureConfirmationStep.ChooseMode:
					CanNext = MeasureImpedance || MeasureSpeakerMate;
					break;

				case MeasureConfirmationStep.SpeakerMateDetails:
					CanNext = ShouldReferenceSPL || ShouldReferenceCabinetOrientation || ShouldReferenceTemperature;
					break;

				case MeasureConfirmationStep.FinalWarning:
					CanNext = true;
					break;

				default: throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Retraces the forward path of SignalNext; going back from ChooseMode does nothing.
		/// </summary>
		public void SignalBack()
		{
			switch(Step)
			{
				case MeasureConfirmationStep.SpeakerMateDetails:
					Step = MeasureConfirmationStep.ChooseMode;
					break;

				case MeasureConfirmationStep.FinalWarning:
					// The details step is only shown for speaker-mate measurement without
					// verification, so only then does Back return to it; otherwise it returns to
					// ChooseMode.
					if(MeasureSpeakerMate && !IsVerification)
					{
						Step = MeasureConfirmationStep.SpeakerMateDetails;
					}
					else
					{
						Step = MeasureConfirmationStep.ChooseMode;
					}
					break;

				case MeasureConfirmationStep.ChooseMode:
					break;

				default: throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Advances one step; on ChooseMode the target depends on the chosen options.
		/// </summary>
		public void SignalNext()
		{
			switch(Step)
			{
				case MeasureConfirmationStep.ChooseMode:
					// Speaker-mate takes priority over impedance: with verification it skips the
					// details step, because verification compares against the existing reference.
					if(MeasureSpeakerMate)
					{
						Step = IsVerification
							? MeasureConfirmationStep.FinalWarning
							: MeasureConfirmationStep.SpeakerMateDetails;
						break;
					}

					if(MeasureImpedance)
					{
						Step = MeasureConfirmationStep.FinalWarning;
						break;
					}

					// With neither measurement selected, Step stays on ChooseMode.
					break;

				case MeasureConfirmationStep.SpeakerMateDetails:
					Step = MeasureConfirmationStep.FinalWarning;
					break;

				case MeasureConfirmationStep.FinalWarning:
					// Confirmed is set before TryClose so it is already true when closing runs.
					Confirmed = true;
					TryClose();

					break;
				default: throw new ArgumentOutOfRangeException();
			}
		}
	}
}
