/*
 * Lets the user view and change the network addressing of the device entity bound as DataContext.
 * When that entity becomes the DataContext, the mode combo box and the address, subnet and gateway
 * boxes are filled from the entity's remote network state. Choosing the static mode reloads those
 * boxes and expands the panel that holds them, while any other mode collapses it. Applying checks
 * that the three addresses parse and asks for confirmation when the address and subnet fail
 * CheckSubnet. It then starts the network change on a background task and tries to hide the
 * enclosing overlay.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Armonia.Common.Localization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.Localization;
using DalroVio.Controls.Decorators;
using DalroVio.Extensions;
using DalroVio.Globalization;
using Helper = Armonia.Common.Localization.Helper;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Interaction logic for NetworkAddressSettingsControl.xaml
    /// </summary>
    public partial class NetworkAddressSettingsControl : UserControl
    {
        #region Resources

        /// <summary>
        /// Each of these properties reads its text from LocalizationManager on every access, so
        /// nothing is cached and a message box shows the language current at that moment.
        /// </summary>
        private static string IpNotValid
        {
            get
            {
                return LocalizationManager
                    .GetResource<String>(TextKeysAudioModels.IPNotValid);
            }
        }

        private static string SubnetMaskNotValid
        {
            get
            {
                return LocalizationManager
                    .GetResource<String>(TextKeysAudioModels.SubnetMaskNotValid);
            }
        }

        private static string GatewayNotValid
        {
            get
            {
                return LocalizationManager
                    .GetResource<String>(TextKeysAudioModels.GatewayNotValid);
            }
        }

        /// <summary>
        /// Body of the yes/no prompt shown when CheckSubnet rejects the address and subnet pair;
        /// ChangeSubnetQuestion below is that prompt's caption.
        /// </summary>
        private static string IpAndSubnetMismatchConfirmQuestion
        {
            get
            {
                return LocalizationManager
                    .GetResource<String>(TextKeysAudioModels.IPAndSubnetMismatchConfirmQuestion);
            }
        }

        private static string ChangeSubnetQuestion
        {
            get
            {
                return LocalizationManager
                    .GetResource<String>(TextKeysAudioModels.ChangeSubnetQuestion);
            }
        }

        /// <summary>
        /// Caption of the three validation warnings; it comes from a different key table than the
        /// messages above.
        /// </summary>
        private static string Warning
        {
            get
            {
                return LocalizationManager
                    .GetResource<String>(AudioCommonTextKeys.Warning);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkAddressSettingsControl"/> class.
        /// </summary>
        public NetworkAddressSettingsControl()
        {
            InitializeComponent();

            // The handler fills the fields whenever a new entity is assigned, so the control shows
            // current values without an explicit call.
            DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when [data context changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the device entity triggers a refresh, because RefreshAddresses casts
            // DataContext without a type check; null or other values leave the fields untouched.
            if (e.NewValue is QuattroCanaliNonDSP)
            {
                RefreshAddresses();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the addresses.
        /// </summary>
        public void RefreshAddresses()
        {
            QuattroCanaliNonDSP entity = (QuattroCanaliNonDSP) DataContext;

            // Clearing the selection first makes the next assignment raise SelectionChanged even
            // when the mode is unchanged, so the panel's expanded state is recomputed on every
            // refresh.
            comboBoxAddressingMode.SelectedIndex = -1;
            comboBoxAddressingMode.SelectedItem = entity.Network.AddressingMode.RemoteState;
            // The boxes show the state reported by the device, so any unapplied edits are
            // overwritten.
            maskedTextBoxAddress.IpAddress = entity.Network.IPAddress.RemoteState.ToString();
            maskedTextBoxSubnet.IpAddress = entity.Network.SubnetMask.RemoteState.ToString();
            maskedTextBoxGateway.IpAddress = entity.Network.NetworkGateway.RemoteState.ToString();
        }

        #endregion
       
        #region Event Handlers

        /// <summary>
        /// Handles the SelectionChanged event of the comboBoxAddressingMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void comboBoxAddressingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips changes that only remove items, such as the -1 reset done in RefreshAddresses.
            if (e.AddedItems.Count > 0)
            {
                // Switching to static reloads the boxes from the device state and discards
                // anything typed before the switch.
                if (e.AddedItems.Contains(NetworkMode.Static))
                {
                    QuattroCanaliNonDSP entity = (QuattroCanaliNonDSP)DataContext;

                    maskedTextBoxAddress.IpAddress = entity.Network.IPAddress.RemoteState.ToString();
                    maskedTextBoxSubnet.IpAddress = entity.Network.SubnetMask.RemoteState.ToString();
                    maskedTextBoxGateway.IpAddress = entity.Network.NetworkGateway.RemoteState.ToString();

                    revealAddresses.IsExpanded = true;
                }
                else
                {
                    revealAddresses.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonApplyAddressing control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonApplyAddressing_Click(object sender, RoutedEventArgs e)
        {
            // A mode must be selected here, because unboxing a null SelectedItem throws.
            NetworkMode modeSelected = (NetworkMode)comboBoxAddressingMode.SelectedItem;
            QuattroCanaliNonDSP entity = (QuattroCanaliNonDSP)DataContext;

            if (modeSelected == NetworkMode.Static)
            {
                IPAddress address;
                IPAddress subnet;
                IPAddress gateway;

                if (!IPAddress.TryParse(maskedTextBoxAddress.IpAddress, out address))
                {
                    MessageBox.Show(IpNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
                    return;
                }

                if (!IPAddress.TryParse(maskedTextBoxSubnet.IpAddress, out subnet))
                {
                    MessageBox.Show(SubnetMaskNotValid, Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
                    return;
                }

                if (!IPAddress.TryParse(maskedTextBoxGateway.IpAddress, out gateway))
                {
                    MessageBox.Show(GatewayNotValid,
                    Warning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK,
                    Helper.GetMessageBoxOptions());
                    return;
                }

                // Because of the short-circuit, the question appears only when CheckSubnet returns
                // false; any answer other than Yes leaves the device unchanged and the overlay
                // open.
                if (address.CheckSubnet(subnet) ||
                    MessageBox.Show(IpAndSubnetMismatchConfirmQuestion,
                        ChangeSubnetQuestion,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question,
                        MessageBoxResult.Yes,
                        Helper.GetMessageBoxOptions()) == MessageBoxResult.Yes)
                {
                    // The device call runs on a thread-pool task that is not awaited, so the
                    // overlay is hidden at once and the call's outcome is not checked here.
                    Task.Factory.StartNew(() => entity.Network.SetStaticAddressingMode(address, subnet, gateway));
                    Overlay.TryHideOverlay(this);
                }
            }
            else if (modeSelected == NetworkMode.Automatic)
            {
                // Automatic mode needs no input, so it is applied without validation; any other
                // selected mode does nothing.
                Task.Factory.StartNew(() => entity.Network.SetAutoAddressingMode());
                Overlay.TryHideOverlay(this);
            }
        }

        #endregion
    }
}
