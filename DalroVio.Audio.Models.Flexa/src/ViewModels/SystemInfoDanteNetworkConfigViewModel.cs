/*
 * Presents the two Dante network interfaces of a DanteConfiguration as editable copies, pushes the
 * edited addressing to the device, and then waits for the device to come back. When a model is
 * assigned, each interface is wrapped in a DanteNetworkConfig that mirrors the device's remote
 * state into Current* properties the user can edit. ApplyNetworkSettings parses those edits and
 * sends one set command on a background task guarded by a lock. It then starts a separate polling
 * task that rediscovers the device and re-queries Dante and network status. IsApplying and IsBusy
 * flag these two phases to the view.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows;
using Armonia.Library.Dante;

using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.BaseImplementations;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using DalroVio.Events.Keys;
using DalroVio.MVVM;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	public class SystemInfoDanteNetworkConfigViewModel : BaseLocalizableScreenViewModel<DanteConfiguration>
	{
		#region Fields

		/// <summary>
		/// Serializes apply actions: each runs on its own task, and a second apply blocks here
		/// until the first one's action has returned.
		/// </summary>
		private readonly object m_applyLocker = new object();

		/// <summary>
		/// True while waitRebootDanteInfo is polling the device after an apply.
		/// </summary>
		private bool m_isBusy;
		/// <summary>
		/// True only while an apply action holds m_applyLocker.
		/// </summary>
		private bool m_isApplying;

		#endregion
		#region Properties

		public DanteNetworkConfig Dante0 { get; private set; }

		public DanteNetworkConfig Dante1 { get; private set; }

		#endregion

		#region Contructors

		public SystemInfoDanteNetworkConfigViewModel()
		{
		}

		#endregion

		public bool IsBusy
		{
			get { return m_isBusy; }
			set
			{
				if (m_isBusy == value)
				{
					return;
				}

				m_isBusy = value;

				NotifyOfPropertyChange(() => IsBusy);
			}
		}

		public bool IsApplying
		{
			get { return m_isApplying; }
			set
			{
				if (m_isApplying == value)
				{
					return;
				}

				m_isApplying = value;

				NotifyOfPropertyChange(() => IsApplying);
			}
		}

		/// <summary>
		/// Polls for up to 8 rounds. Each round waits 5000 ms, then sends a PortConfig Dante query
		/// with a 5000 timeout, and stops early once that query reports success. After the loop,
		/// whether or not any query succeeded, it requests network status and the info of both
		/// Dante interfaces. It runs on its own task, so the apply lock is released before polling
		/// ends.
		/// </summary>
		private void waitRebootDanteInfo()
		{
			var model = Model;
			if (model == null)
			{
				return;
			}

			// If the root entity is not an IRemoteableEntity, device is null and the rediscovery
			// step is skipped; only the queries run.
			var device = model.RootEntity as DalroVio.Entities.IRemoteableEntity;
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				IsBusy = true;
				for (int i = 0; i < 8; i++)
				{
					if (device != null && !device.IsLinkActive)
					{
						// Discovery is triggered only while the link is down, so the device can be
						// found again after it changes its addressing.
						Caliburn.Micro.IoC.Get<DalroVio.Network.ICommunicationManager>().Discovery();
					}
					Thread.Sleep(5000);
					model.InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.PortConfig), out DalroVio.Entities.Operation outOperation, 5000);
					if (outOperation != null && ((GetDanteInfoOperation)outOperation).Succeded)
						break;
				}
				model.InvokeCommandSynchronous(new GetNetworkStatusCommand(), out DalroVio.Entities.Operation outOperation1, 10000);
				model.InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.Dante0 | DanteParams.Dante1), out DalroVio.Entities.Operation outOperation2, 10000);
				IsBusy = false;
			});
		}

		/// <summary>
		/// Returns at once. Any exception from the action, including address parse errors, is shown
		/// in a message box rather than propagated, and IsApplying is always reset afterwards.
		/// </summary>
		public void ExecuteApplyActionAsynch(Action action)
		{
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				lock (m_applyLocker)
				{
					IsApplying = true;
					try
					{
						action.Invoke();
					}
					catch (Exception ex)
					{
						// The action runs on a thread-pool thread, so the message box is
						// marshalled to the UI thread.
						Caliburn.Micro.Execute.OnUIThread(() => MessageBox.Show(ex.Message));
					}
					finally
					{
						IsApplying = false;
					}
				}
			});
		}

		/// <summary>
		/// Disposing the wrappers detaches their handlers from the interface objects that the model
		/// still holds.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			Dante0.Dispose();
			Dante1.Dispose();
			base.DisposeManagedResources();
		}

		/// <summary>
		/// Builds fresh wrappers from the current network configuration each time a model is
		/// assigned; a null model leaves the previous wrappers in place.
		/// </summary>
		protected override void OnModelAssigned()
		{
			var model = Model;
			if (model == null)
			{
				return;
			}
			Dante0 = new DanteNetworkConfig(model.NetworkConfiguration.Dante0);
			Dante1 = new DanteNetworkConfig(model.NetworkConfiguration.Dante1);
		}

		public void ApplyNetworkSettings()
		{
			var model = Model;
			if (model == null)
			{
				return;
			}

			ExecuteApplyActionAsynch(() =>
			{
				// IPAddress.Parse throws on text that is not a valid address, so the action ends
				// before any command is sent.
				var ip0 = IPAddress.Parse(Dante0.CurrentIp);
				var netmask0 = IPAddress.Parse(Dante0.CurrentNetMask);

				var dante0 = new SetDanteNetworkConfigCommand.DanteNetworkSettings(Dante0.CurrentNetworkRouting, ip0, netmask0);

				// The current port configuration's remote state is looked up as a name in the
				// available configurations. Only a name equal to "Redundant" sends Dante1's
				// settings too; an unknown key or any other name sends Dante0 alone, with null for
				// the second interface.
				if (model.NetworkConfiguration.AvailabePortConfigurations.RemoteState.TryGetValue(model.NetworkConfiguration.CurrentPortConfiguration.RemoteState, out var portConfig))
				{
					if (portConfig == "Redundant")
					{
						var ip1 = IPAddress.Parse(Dante1.CurrentIp);
						var netmask1 = IPAddress.Parse(Dante1.CurrentNetMask);

						var dante1 = new SetDanteNetworkConfigCommand.DanteNetworkSettings(Dante1.CurrentNetworkRouting, ip1, netmask1);

						var command = new SetDanteNetworkConfigCommand(dante0, dante1);

						model.InvokeCommandSynchronous(command, out DalroVio.Entities.Operation operation, 10000);
					}
					else
					{
						var command = new SetDanteNetworkConfigCommand(dante0, null);
						model.InvokeCommandSynchronous(command, out DalroVio.Entities.Operation operation, 10000);
					}
				}
				else
				{
					var command = new SetDanteNetworkConfigCommand(dante0, null);
					model.InvokeCommandSynchronous(command, out DalroVio.Entities.Operation operation, 10000);
				}
				// Polling starts right after the set command returns, whatever its operation
				// outcome was.
				waitRebootDanteInfo();
			});
		}

		public void Close()
		{
			if (!IsActive)
				return;
			this.TryClose();
		}

		#region Nested Types

		/// <summary>
		/// Editable mirror of one Dante interface. Each RemoteState change on the addressing mode,
		/// IP or netmask overwrites the matching Current* value, so a device update replaces
		/// pending user edits.
		/// </summary>
		public class DanteNetworkConfig : DisposablePropertyChangedBase
		{
			private readonly DanteNetInterface m_configuration;

			private string m_currentIp;
			private string m_currentNetMask;
			private NetworkRouting m_currentNetworkRouting;

			public NetworkRouting CurrentNetworkRouting
			{
				get { return m_currentNetworkRouting; }
				set
				{
					if (m_currentNetworkRouting == value)
					{
						return;
					}

					m_currentNetworkRouting = value;

					OnPropertyChanged();
				}
			}

			public string CurrentIp
			{
				get { return m_currentIp; }
				set
				{
					if (Equals(m_currentIp, value))
					{
						return;
					}

					m_currentIp = value;

					OnPropertyChanged();
				}
			}

			public string CurrentNetMask
			{
				get { return m_currentNetMask; }
				set
				{
					if (Equals(m_currentNetMask, value))
					{
						return;
					}

					m_currentNetMask = value;

					OnPropertyChanged();
				}
			}

			public DanteNetworkConfig(DanteNetInterface configuration)
			{
				m_configuration = configuration;

				// Removing before adding keeps exactly one subscription per handler from this
				// instance.
				m_configuration.AddressingMode.PropertyChanged -= addressingModeOnPropertyChanged;
				m_configuration.AddressingMode.PropertyChanged += addressingModeOnPropertyChanged;

				m_configuration.Ip.PropertyChanged -= ipOnPropertyChanged;
				m_configuration.Ip.PropertyChanged += ipOnPropertyChanged;

				m_configuration.NetMask.PropertyChanged -= netMaskOnPropertyChanged;
				m_configuration.NetMask.PropertyChanged += netMaskOnPropertyChanged;

				// Seeds the Current* values from the state already known, since the handlers only
				// react to later changes.
				refreshCurrentSettings();
			}

			private void netMaskOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				// Only RemoteState changes are mirrored; other property notifications on the
				// parameter are ignored.
				if (e.PropertyName == nameof(m_configuration.NetMask.RemoteState))
				{
					CurrentNetMask = m_configuration.NetMask.RemoteState.ToString();
				}
			}

			private void ipOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				if (e.PropertyName == nameof(m_configuration.Ip.RemoteState))
				{
					CurrentIp = m_configuration.Ip.RemoteState.ToString();
				}
			}

			private void addressingModeOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				if (e.PropertyName == nameof(m_configuration.AddressingMode.RemoteState))
				{
					CurrentNetworkRouting = m_configuration.AddressingMode.RemoteState;
				}
			}

			private void refreshCurrentSettings()
			{
				CurrentNetworkRouting = m_configuration.AddressingMode.RemoteState;
				CurrentIp = m_configuration.Ip.RemoteState.ToString();
				CurrentNetMask = m_configuration.NetMask.RemoteState.ToString();
			}

			protected override void DisposeManagedResources()
			{
				m_configuration.AddressingMode.PropertyChanged -= addressingModeOnPropertyChanged;
				m_configuration.Ip.PropertyChanged -= ipOnPropertyChanged;
				m_configuration.NetMask.PropertyChanged -= netMaskOnPropertyChanged;
				base.DisposeManagedResources();
			}
		}

		#endregion
	}
}
