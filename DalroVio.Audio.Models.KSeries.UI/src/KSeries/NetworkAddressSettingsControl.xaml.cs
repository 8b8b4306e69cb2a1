/*
 * Edits the network addressing of the KAmplifier in the data context, showing the device's remote
 * addressing mode and static IP, subnet and gateway, and applying either static or automatic
 * addressing. Selecting Static reloads the three fields from the device and expands the address
 * panel; other modes collapse it. Applying validates the fields, may ask for confirmation, sends
 * the change on a background task, schedules a device rediscovery and hides the enclosing overlay.
 */
using Armonia.Common;
using Armonia.Common.Localization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Localization;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Windows.Extensions;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Helper = Armonia.Common.Localization.Helper;
using KAESOP = DalroVio.Audio.Common.KAESOP;
using UICommands = Armonia.Common.UICommands;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Logica di interazione per NetworkAddressSettingsControl.xaml
	/// </summary>
	public partial class NetworkAddressSettingsControl : UserControl
	{
		/// <summary>
		/// Each of these text properties looks up its resource on every read, so messages follow
		/// the current language.
		/// </summary>
		private static string IPNotValid
		{
			get
			{
				return LocalizationManager.GetResource<string>(TextKeysAudioModels.IPNotValid);
			}
		}

		private static string SubnetMaskNotValid
		{
			get
			{
				return LocalizationManager.GetResource<string>(TextKeysAudioModels.SubnetMaskNotValid);
			}
		}

		private static string GatewayNotValid
		{
			get
			{
				return LocalizationManager.GetResource<string>(TextKeysAudioModels.GatewayNotValid);
			}
		}

		private static string IPAndSubnetMismatchConfirmQuestion
		{
			get
			{
				return LocalizationManager.GetResource<string>(TextKeysAudioModels.IPAndSubnetMismatchConfirmQuestion);
			}
		}

		private static string ChangeSubnetQuestion
		{
			get
			{
				return LocalizationManager.GetResource<string>(TextKeysAudioModels.ChangeSubnetQuestion);
			}
		}

		private static string Warning
		{
			get
			{
				return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning);
			}
		}

		public NetworkAddressSettingsControl()
		{
			InitializeComponent();

			DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is KAmplifier)
			{
				RefreshAddresses();
			}
		}

		/// <summary>
		/// Requires a KAmplifier data context; the cast throws for null or any other type.
		/// </summary>
		public void RefreshAddresses()
		{
			KAmplifier amplifier = (KAmplifier)DataContext;

			// Clearing the selection first makes the next assignment raise SelectionChanged even
			// when the mode is unchanged, so the Static branch runs again; the clearing event
			// itself has no added items and is ignored.
			comboBoxAddressingMode.SelectedIndex = -1;

			comboBoxAddressingMode.SelectedItem = amplifier.KAESOP.AddressingMode.RemoteState;

			maskedTextBoxAddress.IpAddress = amplifier.KAESOP.StaticIPAddress.RemoteState.ToString();

			maskedTextBoxSubnet.IpAddress = amplifier.KAESOP.StaticSubnetMask.RemoteState.ToString();

			maskedTextBoxGateway.IpAddress = amplifier.KAESOP.StaticGateway.RemoteState.ToString();
		}

		private void comboBoxAddressingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems.Count > 0)
			{
				if (e.AddedItems.Contains(KAESOP.AddressingMode.Static))
				{
					KAmplifier amplifier = (KAmplifier)DataContext;

					// Reloading from the device here discards any unapplied edits in the three
					// fields.
					maskedTextBoxAddress.IpAddress = amplifier.KAESOP.StaticIPAddress.RemoteState.ToString();

					maskedTextBoxSubnet.IpAddress = amplifier.KAESOP.StaticSubnetMask.RemoteState.ToString();

					maskedTextBoxGateway.IpAddress = amplifier.KAESOP.StaticGateway.RemoteState.ToString();

					revealAddresses.IsExpanded = true;
				}
				else
				{
					revealAddresses.IsExpanded = false;
				}
			}
		}

		private void buttonApplyAddressing_Click(object sender, RoutedEventArgs e)
		{
			// With no selection the mode is null, which is not Static, so the automatic branch is
			// taken.
			KAESOP.AddressingMode? mode = (KAESOP.AddressingMode?)comboBoxAddressingMode.SelectedItem;

			KAmplifier amplifier = (KAmplifier)DataContext;

			if (mode == KAESOP.AddressingMode.Static)
			{
				IPAddress address;

				// Fields are checked in the order address, subnet, gateway; the first that fails
				// to parse shows its warning and nothing is sent.
				if (!IPAddress.TryParse(maskedTextBoxAddress.IpAddress, out address))
				{
					MessageBox.Show(IPNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());

					return;
				}

				IPAddress subnet;

				if (!IPAddress.TryParse(maskedTextBoxSubnet.IpAddress, out subnet))
				{
					MessageBox.Show(SubnetMaskNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());

					return;
				}

				IPAddress gateway;

				if (!IPAddress.TryParse(maskedTextBoxGateway.IpAddress, out gateway))
				{
					MessageBox.Show(GatewayNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());

					return;
				}

				// When CheckSubnet fails the user is asked to confirm, with Yes as the default;
				// answering No returns before any change, rediscovery or overlay hiding.
				if (address.CheckSubnet(subnet) || MessageBox.Show(IPAndSubnetMismatchConfirmQuestion, ChangeSubnetQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Helper.GetMessageBoxOptions()) == MessageBoxResult.Yes)
				{
					// The parsed values are captured and sent off the UI thread; the task is not
					// awaited.
					Task.Factory.StartNew(delegate
                    {
                        amplifier.KAESOP.SetStaticAddressingMode(address, subnet, gateway);
                    });
				}
				else
				{
					return;
				}
			}
			else
			{
				Task.Factory.StartNew(amplifier.KAESOP.SetAutoAddressingMode);
			}

			// Rediscovery is queued 15 seconds later on this control's dispatcher, whether or not
			// the background call has finished.
			Dispatcher.BeginDelayedInvoke((Action)delegate
				{
					UICommands.DiscoveryRemoteEntities.Execute(null, Application.Current.MainWindow);
				}, TimeSpan.FromSeconds(15));

			DalroVio.Controls.Decorators.Overlay.TryHideOverlay(this);
		}
	}
}
