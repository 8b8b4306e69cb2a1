namespace DalroVio.Audio.Extensions.PresetManager.ViewModels
{
	using Entities.Features;
	using Entities.Presets;
	using Models.Adau.Base;
	using Models.KSeries;
	using DalroVio.Entities;
	using DalroVio.Globalization;
	using DalroVio.Macroing;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;

	public partial class PresetManagerFeature
	{
		/// <summary>
		/// Each idle device with an active link gets fresh actions and is played. Every device must
		/// be a RemoteableEntity, because the filter casts without checking.
		/// </summary>
		public void Play(Boolean[] adauSlotsLockingState, params IFeatureable[] featurables)
		{
			var oneOrMoreSkipped = false;
			var devices = featurables.Where(x => !((RemoteableEntity)x).IsBusy && ((RemoteableEntity)x).IsLinkActive).ToList();
			if (!devices.Any())
				return;

			foreach (var device in devices)
			{
				var actions = new List<MacroAction>();
				// The device type decides how actions are built. IPresetManageable devices that
				// cannot play are skipped and reported once at the end.
				if (device is KAmplifier)
					actions = this.GetKseriesMacroActions();
				else if (device is AdauBased adau)
					actions = this.GetAdauMacroActions(adauSlotsLockingState, adau);
				else if (device is IPresetManageable presetManageable)
				{
					if (presetManageable.CanPlayPresetManager)
						actions = this.GetPresetManageableMacroActions(device);
					else
					{
						oneOrMoreSkipped = true;
						continue;
					}
				}

				// Speaker-preset actions are appended after the device's own actions, so they run
				// last.
				if (device is ISpeakerPresetManageable)
					actions.AddRange(this.GetSpeakerPresetMangeableMacroActions(device));

				// A macro that is running or paused keeps its current actions. Play then resumes it
				// instead of replacing it.
				if (Enumerable.FirstOrDefault(device.Features, f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) is PresetManagerProxyFeature feature)
				{
					if (device is IStatusAware && feature.Macro.OverallState != MacroState.Running && feature.Macro.OverallState != MacroState.Paused)
					{
						feature.Macro.Clear();
						feature.Macro.Import(actions.ToArray());
					}

					feature.Macro.Play();
				}
			}

			// One warning covers all devices skipped in this call.
			if (oneOrMoreSkipped)
			{
				MessageBox.Show(LocalizationManager.GetResource<String>(PresetManager.Localization.TextKeysPresetManger.SomeDevicesSkipped), LocalizationManager.GetResource<String>(PresetManager.Localization.TextKeysPresetManger.SomeDevicesSkippedTitle), MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
			}
		}
	}
}
