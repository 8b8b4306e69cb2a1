/*
 * A settings panel for a DSP4 device's network addressing: a mode combo box, three masked IP
 * fields and an expander that shows the static fields. Whenever the DataContext becomes a DSP4,
 * the fields are filled from the device's remote state. Choosing Static reloads them and opens the
 * expander. The apply button validates the three addresses, asks for confirmation when address and
 * subnet mismatch, then sends the new mode on a background task and hides the overlay. Every
 * handler casts DataContext to DSP4, so the control needs that context before the user interacts.
 */
using Armonia.Common.Localization;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Controls.Decorators;
using DalroVio.Extensions;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Models.Localization;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for NetworkAddressSettingsControl.xaml
    /// </summary>
    public partial class NetworkAddressSettingsControl : UserControl
    {
        /// <summary>
        /// These messages are looked up on every access rather than cached, so they follow the
        /// current UI language.
        /// </summary>
        static private string IPNotValid => LocalizationManager.GetResource<string>(TextKeysAudioModels.IPNotValid);
        static private string SubnetMaskNotValid => LocalizationManager.GetResource<string>(TextKeysAudioModels.SubnetMaskNotValid);
        static private string GatewayNotValid => LocalizationManager.GetResource<string>(TextKeysAudioModels.GatewayNotValid);
        static private string IPAndSubnetMismatchConfirmQuestion => LocalizationManager.GetResource<string>(TextKeysAudioModels.IPAndSubnetMismatchConfirmQuestion);
        static private string ChangeSubnetQuestion=> LocalizationManager.GetResource<string>(TextKeysAudioModels.ChangeSubnetQuestion);
        static private string Warning => LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning);


        private static string NormalizeIPString(string ipString)
        {
            ipString = ipString.Replace('_', '0');
            
            string[] bytesStr = ipString.Split('.');

            // Input without exactly four parts, or with any part that fails to parse, falls back
            // to the underscore-replaced string.
            if (bytesStr.Length == 4)
            {
                string newIPAddress = string.Empty;

                int value;
                if (int.TryParse(bytesStr[0], System.Globalization.NumberStyles.Integer, null, out value))
                {
                    newIPAddress += value.ToString() + ".";
                    if (int.TryParse(bytesStr[1], System.Globalization.NumberStyles.Integer, null, out value))
                    {
                        newIPAddress += value.ToString() + ".";
                        if (int.TryParse(bytesStr[2], System.Globalization.NumberStyles.Integer, null, out value))
                        {
                            newIPAddress += value.ToString() + ".";
                            if (int.TryParse(bytesStr[3], System.Globalization.NumberStyles.Integer, null, out value))
                            {
                                newIPAddress += value.ToString();

                                return newIPAddress;
                            }
                        }
                    }
                }
            }
            return ipString;
        }

        public NetworkAddressSettingsControl()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Only a DSP4 context triggers a refresh; a null or other context leaves the fields as
        /// they were.
        /// </summary>
        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is DSP4)
                RefreshAddresses();
        }

        public void RefreshAddresses()
        {
            var dsp4 = (DSP4)this.DataContext;

            // Clearing the selection first makes the next assignment raise SelectionChanged even
            // when the same mode is already selected. That keeps the expander and the fields in
            // step with the device. The clearing event carries no added items, so the handler
            // ignores it.
            comboBoxAddressingMode.SelectedIndex = -1;
            comboBoxAddressingMode.SelectedItem = dsp4.Network.AddressingMode.RemoteState;

            // The values come from RemoteState, the device-side values, not from any unsent local
            // edit.
            maskedTextBoxAddress.IpAddress = dsp4.Network.StaticIPAddress.RemoteState.ToString();
            maskedTextBoxSubnet.IpAddress = dsp4.Network.StaticSubnetMask.RemoteState.ToString();
            maskedTextBoxGateway.IpAddress = dsp4.Network.StaticGateway.RemoteState.ToString();
        }

        private void comboBoxAddressingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Pure deselections, such as the reset in RefreshAddresses, have no added items and
            // are skipped.
            if (e.AddedItems.Count > 0)
            {
                // Switching to Static reloads the fields from the device, so any unapplied edits
                // in them are discarded.
                if (e.AddedItems.Contains(NetworkModeEnum.Static))
                {
                    var dsp4 = (DSP4)this.DataContext;

                    maskedTextBoxAddress.IpAddress = dsp4.Network.StaticIPAddress.RemoteState.ToString();
                    maskedTextBoxSubnet.IpAddress = dsp4.Network.StaticSubnetMask.RemoteState.ToString();
                    maskedTextBoxGateway.IpAddress = dsp4.Network.StaticGateway.RemoteState.ToString();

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
            // This needs an item to be selected; unboxing a null SelectedItem to the enum throws.
            DalroVio.Audio.Common.DSP4.NetworkModeEnum addressMode = (DalroVio.Audio.Common.DSP4.NetworkModeEnum)this.comboBoxAddressingMode.SelectedItem;

            var dsp4 = (DSP4)this.DataContext;

            if (addressMode == DalroVio.Audio.Common.DSP4.NetworkModeEnum.Static)
            {
                IPAddress newAddress;
                IPAddress newSubnet;
                IPAddress newGateway;

                // Validation runs address, subnet, gateway in that order. The first failure shows
                // a warning and stops, so nothing is sent.
                if (!(IPAddress.TryParse(this.maskedTextBoxAddress.IpAddress, out newAddress)))
                {
                    System.Windows.MessageBox.Show(IPNotValid,Warning, MessageBoxButton.OK,MessageBoxImage.Warning, MessageBoxResult.OK,Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    return;
                }
                if (!(IPAddress.TryParse(this.maskedTextBoxSubnet.IpAddress, out newSubnet)))
                {
                    System.Windows.MessageBox.Show(SubnetMaskNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    return;
                }
                if (!(IPAddress.TryParse(this.maskedTextBoxGateway.IpAddress, out newGateway)))
                {
                    System.Windows.MessageBox.Show(GatewayNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    return;
                }

                // When CheckSubnet returns false the user must answer Yes to continue. The &&
                // short-circuit means the question is asked only on a mismatch.
                if (!newAddress.CheckSubnet(newSubnet) &&
                    System.Windows.MessageBox.Show(IPAndSubnetMismatchConfirmQuestion, ChangeSubnetQuestion, MessageBoxButton.YesNo,MessageBoxImage.Question,MessageBoxResult.Yes,Armonia.Common.Localization.Helper.GetMessageBoxOptions()) != MessageBoxResult.Yes)
                {
                    return;
                }

                // The device call runs on the thread pool so the UI thread does not block. It is
                // not awaited, so the method returns before the change completes.
                Task.Factory.StartNew(() =>
                {
                    dsp4.Network.SetStaticAddressingMode(newAddress, newSubnet, newGateway);
                });

                // Called right after starting the task, without waiting for its result.
                Overlay.TryHideOverlay(this, (string)null);
            }
            else
            {
                // AUTO
                Task.Factory.StartNew(() =>
                {
                    // Auto mode sends no addresses, so the field values are neither validated nor
                    // used on this path.
                    dsp4.Network.SetAutoAddressingMode();;
                });

                Overlay.TryHideOverlay(this, (string)null);
            }
        }
    }
}
