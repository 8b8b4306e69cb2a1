/*
 * Backs the energy save settings screen. When a model is assigned, it pulls view models for the
 * threshold, time, filter and enable parameters from ViewModelManager and sets the scale factors
 * on the two threshold view models. It then decides whether the software enable is shown. For
 * devices with dip switches, it builds localized dip switch position text and warning text. The
 * five child view models are disposed together with this one.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.MVVM;
using DalroVio.WebSDK.OEM;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	public class SystemInfoEnergySaveViewModel : EntityViewModelBase
	{
		#region Fields

		public static string Description = "Energy save";
		private bool m_showSwEnable;

		#endregion
		#region Properties

		public ThresholdScaledViewModel ActivationThreshold { get; private set; }

		public ThresholdScaledViewModel ActivationTime { get; private set; }

		public EnableViewModel FilterEnable { get; private set; }

		public EnableViewModel EnergySaveEnable { get; private set; }

		public FrequencyViewModel FilterFrequency { get; private set; }

		public string EnergySaveWarning { get; set; }

		public string DipSwitchPosition { get; set; }

		/// <summary>
		/// Read through to the model on every get, without a copy.
		/// </summary>
		public List<EnergySaveModuleStatus> ModulesStatus => Model.General.EnergySave.ModulesStatus;

		public bool ShowSwEnable
		{
			get => m_showSwEnable;
			set
			{
				if (value == m_showSwEnable)
				{
					return;
				}

				m_showSwEnable = value;

				NotifyOfPropertyChange("ShowSwEnable");
			}
		}
		#endregion
		#region Constructors

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();
			ActivationThreshold = ViewModelManager.GetViewModel<ThresholdScaledViewModel>(Model.General.EnergySave.ActivationThreshold);
			// Scale factors are set on the instances just returned: 0.001 for the activation
			// threshold and 60 for the activation time.
			ActivationThreshold.ScaleFactor = 0.001;

			ActivationTime = ViewModelManager.GetViewModel<ThresholdScaledViewModel>(Model.General.EnergySave.ActivationTime);
			ActivationTime.ScaleFactor = 60;

			FilterEnable = ViewModelManager.GetViewModel<EnableViewModel>(Model.General.EnergySave.FilterEnable);
			FilterFrequency = ViewModelManager.GetViewModel<FrequencyViewModel>(Model.General.EnergySave.FilterFrequency);

			EnergySaveEnable = ViewModelManager.GetViewModel<EnableViewModel>(Model.General.EnergySave.EnergySaveEnable);
			// Shown only for device models implementing ISupportEnergySaveSwEnable.
			ShowSwEnable = Model.Model is ISupportEnergySaveSwEnable;

			// Any exception while building the localized texts is swallowed, so the child view
			// models assigned above stay in place and the two texts keep their previous values.
			try
			{
				var deviceModel = Model.Model as IHaveDipswitches;
				if (deviceModel != null)
				{
					// DipSwitchPosition is localized first because both warning texts take it as
					// an argument.
					this.SetLocalized(x => x.DipSwitchPosition, Helper.LocalizationSource, TextKeys.EnergySaveDipSwitchPosition(deviceModel.DipswitchPosition));
					// Devices with several energy save modules get the multi-module warning text;
					// all others get the single-module one.
					if (Model.Model is ISupportMultiEnergySave)
					{
						this.SetLocalized(x => x.EnergySaveWarning, Helper.LocalizationSource, TextKeys.EnergySaveMultiModuleStatusWarning, null, DipSwitchPosition);
					}
					else
					{
						this.SetLocalized(x => x.EnergySaveWarning, Helper.LocalizationSource, TextKeys.EnergySaveModuleStatusWarning, null, DipSwitchPosition);
					}
				}
				else
				{
					// Without dip switches, both texts are cleared to empty strings.
					EnergySaveWarning = "";
					DipSwitchPosition = "";
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		/// <summary>
		/// Disposes the five child view models obtained in OnModelAssigned before the base cleanup.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			ActivationThreshold.Dispose();
			ActivationTime.Dispose();
			FilterEnable.Dispose();
			FilterFrequency.Dispose();
			EnergySaveEnable.Dispose();
			base.DisposeManagedResources();
		}
	}
}
