/*
 * Edits a KAmplifier's network addressing from a combo box and three masked address boxes. When
 * the data context becomes a KAmplifier, the fields are loaded from the amplifier's remote
 * addressing mode and its static address, mask and gateway. Picking Static reloads those stored
 * values and expands the address panel, and any other mode collapses it. Applying checks the
 * entered values, sends static or automatic addressing through KAESOP, queues a discovery command
 * for 15 seconds later and hides the overlay.
 */
using Armonia.Common;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Localization;
using DalroVio.Controls.Decorators;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Windows.Extensions;
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for NetworkAddressSettingsControl.xaml
    /// </summary>
    public partial class NetworkAddressSettingsControl : UserControl
    {
        /// <summary>
        /// Each message is looked up again on every read rather than stored in a field.
        /// </summary>
        private static String IPNotValid { get => LocalizationManager.GetResource<String>(Localization.Helper.LocalizationSource, Localization.TextKeys.IPNotValid); }
        private static String SubnetMaskNotValid { get => LocalizationManager.GetResource<String>(Localization.Helper.LocalizationSource, Localization.TextKeys.SubnetMaskNotValid); }
        private static String GatewayNotValid { get => LocalizationManager.GetResource<String>(Localization.Helper.LocalizationSource, Localization.TextKeys.GatewayNotValid); }
        private static String IPAndSubnetMismatchConfirmQuestion { get => LocalizationManager.GetResource<String>(Localization.Helper.LocalizationSource, Localization.TextKeys.IPAndSubnetMismatchConfirmQuestion); }
        private static String ChangeSubnetQuestion { get => LocalizationManager.GetResource<String>(Localization.Helper.LocalizationSource, Localization.TextKeys.ChangeSubnetQuestion); }
        /// <summary>
        /// The title comes from the common Armonia localization source, with its key read by
        /// casting TextKeys.Instance to AudioCommonTextKeys.
        /// </summary>
        private static String Warning { get => LocalizationManager.GetResource<String>(Armonia.Common.Localization.Helper.LocalizationSource, ((AudioCommonTextKeys)Armonia.Common.Localization.TextKeys.Instance).Warning.Key); }

        public NetworkAddressSettingsControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Only a KAmplifier context triggers a refresh, so a null or other context leaves the
        /// fields as they are.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is KAmplifier)
            {
                RefreshAddresses();
            }
        }

        /// <summary>
        /// Casts DataContext to KAmplifier, so it throws if called while the context is anything
        /// else.
        /// </summary>
        public void RefreshAddresses()
        {
            KAmplifier kamplifierToEdit = (KAmplifier)DataContext;
            // Clearing the selection first means the next line always raises SelectionChanged,
            // even when the mode is unchanged, so the panel's expanded state is set again.
            comboBoxAddressingMode.SelectedIndex = -1;
            comboBoxAddressingMode.SelectedItem = kamplifierToEdit.KAESOP.AddressingMode.RemoteState;
            maskedTextBoxAddress.IpAddress = kamplifierToEdit.KAESOP.StaticIPAddress.RemoteState.ToString();
            maskedTextBoxSubnet.IpAddress = kamplifierToEdit.KAESOP.StaticSubnetMask.RemoteState.ToString();
            maskedTextBoxGateway.IpAddress = kamplifierToEdit.KAESOP.StaticGateway.RemoteState.ToString();
        }

        private void comboBoxAddressingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change with no added item, such as the reset to -1, leaves the panel unchanged.
            if (e.AddedItems.Count > 0)
            {
                if (e.AddedItems.Contains(KAESOP.AddressingMode.Static))
                {
                    KAmplifier kamplifierToEdit = (KAmplifier)DataContext;
                    // Switching to Static discards any unapplied edits and shows the amplifier's
                    // stored static values.
                    maskedTextBoxAddress.IpAddress = kamplifierToEdit.KAESOP.StaticIPAddress.RemoteState.ToString();
                    maskedTextBoxSubnet.IpAddress = kamplifierToEdit.KAESOP.StaticSubnetMask.RemoteState.ToString();
                    maskedTextBoxGateway.IpAddress = kamplifierToEdit.KAESOP.StaticGateway.RemoteState.ToString();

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
            var addressingMode = (KAESOP.AddressingMode)comboBoxAddressingMode.SelectedItem;
            KAmplifier kamplifierToEdit = (KAmplifier)DataContext;

            // In Static mode all three boxes must parse before anything is sent, and each failure
            // shows its own warning and returns.
            if (addressingMode == KAESOP.AddressingMode.Static)
            {
                //validate ip
                if (!IPAddress.TryParse(maskedTextBoxAddress.IpAddress, out var currentStaticIPAddress))
                {
                    MessageBox.Show(IPNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    return;
                }
                if (!IPAddress.TryParse(maskedTextBoxSubnet.IpAddress, out var currentStaticSubnetMask))
                {
                    MessageBox.Show(SubnetMaskNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    return;
                }
                if (!IPAddress.TryParse(maskedTextBoxGateway.IpAddress, out var currentStaticGateway))
                {
                    MessageBox.Show(GatewayNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    return;
                }
                // A mismatch between the address and the mask only warns: Yes continues, and any
                // other answer returns without sending anything.
                if (!currentStaticIPAddress.CheckSubnet(currentStaticSubnetMask))
                {
                    var answer = MessageBox.Show($"{IPAndSubnetMismatchConfirmQuestion}", $"{ChangeSubnetQuestion}", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
                    if (answer != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                //settings
                kamplifierToEdit.KAESOP.SetStaticAddressingMode(currentStaticIPAddress, currentStaticSubnetMask, currentStaticGateway);
            }
            else
            {
                kamplifierToEdit.KAESOP.SetAutoAddressingMode();
            }

            //after 15s refresh network discovery
            Action discoveryWait = () =>
            {
                UICommands.DiscoveryRemoteEntities.Execute(null, Application.Current.MainWindow);
            };
            // Discovery runs on this control's dispatcher against the main window after the delay,
            // while the overlay is hidden at once without waiting for it.
            Dispatcher.BeginDelayedInvoke(discoveryWait, TimeSpan.FromSeconds(15));

            Overlay.TryHideOverlay(this, null);
        }
    }
}
