/*
 * Groups the Dante routing and Dante configuration screens under one view model. Each child exists
 * only when the device model implements the matching capability interface, so either child can
 * stay null.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.Audio.Common.Flexa.Tlv.Commands;
using DalroVio.Audio.Common.Flexa.Tlv.Queries;
using DalroVio.Audio.Common.Flexa.Tlv.Structs;

using Armonia.Library.Dante;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	public class SystemInfoDanteSettingsViewModel : EntityViewModelBase
	{
		#region Properties

		public SystemInfoDanteRoutingViewModel DanteRouting { get; private set; }

		public SystemInfoDanteConfigurationViewModel Configuration { get; private set; }

		#endregion

		#region Constructors

		public SystemInfoDanteSettingsViewModel()
		{
		}

		#endregion

		/// <summary>
		/// Null checks are needed because OnModelAssigned skips children the device does not
		/// support.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			var danteRouting = DanteRouting;
			if (danteRouting != null)
			{
				danteRouting.Dispose();
			}

			var configuration = Configuration;
			if (configuration != null)
			{
				configuration.Dispose();
			}
			base.DisposeManagedResources();
		}

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();
			if (Model.Model is ISupportDanteRoute)
			{
				// The routing child shares this view model's entity, while the configuration child
				// gets only its Dante part.
				DanteRouting = new SystemInfoDanteRoutingViewModel { Model = Model };
			}

			var model = Model.Model;
			// Either Dante settings support or AES67 support creates the configuration screen.
			if (model is ISupportDanteSettings || model is ISupportAES67Settings)
			{
				Configuration = new SystemInfoDanteConfigurationViewModel { Model = Model.Dante };
			}
		}

		protected override void OnActivate()
		{
			var configuration = Configuration;
			if (configuration != null)
			{
				// Refreshed before base activation, so the configuration values are reloaded each
				// time this screen is shown.
				configuration.RefreshAll();
			}
			base.OnActivate();
		}
	}
}
