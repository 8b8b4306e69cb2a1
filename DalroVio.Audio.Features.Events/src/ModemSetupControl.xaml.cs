/*
 * Edits a ModemSettings object supplied as DataContext through combo boxes, a numeric editor, a
 * PIN box and an editable list of init command strings. When the DataContext changes, the settings
 * are loaded into those controls, and any other context resets them. ApplyChanges writes the
 * values back to that object and passes it to ModemProvider.Instance.ConfigureModem before hiding
 * the overlay. PerformTest builds a separate ModemSettings from the current values and checks it
 * on a thread-pool thread, reporting through TestState. The port list is read from the system at
 * construction and on refresh, and a separate button discards the provider's pending messages
 * after the user confirms.
 */
using DalroVio.Audio.Features.Events.Localization;
using DalroVio.Audio.Features.Events.Notification;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Windows.Globalization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Features.Events
{
    public partial class ModemSetupControl : UserControl
    {
        #region Fields

        public static readonly RoutedCommand ApplyChanges = new RoutedCommand("Apply changes", typeof(ModemSetupControl));
        public static readonly RoutedCommand AddInitCommand = new RoutedCommand("Add init command", typeof(ModemSetupControl));
        public static readonly RoutedCommand RemoveInitCommand = new RoutedCommand("Remove init command", typeof(ModemSetupControl));
        public static readonly RoutedCommand PerformTest = new RoutedCommand("Perform test", typeof(ModemSetupControl));

        /// <summary>
        /// The empty string is the first entry; UpdateSerialPorts and the reset branch also select
        /// it when no port is chosen.
        /// </summary>
        private static readonly DependencyPropertyKey SerialPortsPropertyKey = DependencyProperty.RegisterReadOnly("SerialPorts", typeof(IEnumerable<string>), typeof(ModemSetupControl), new FrameworkPropertyMetadata( new string[] { string.Empty }));
        public static readonly DependencyProperty SerialPortsProperty = SerialPortsPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey InitCommandsPropertyKey = DependencyProperty.RegisterReadOnly("InitCommands", typeof(SimpleObservableCollection<InitCommandEntry>), typeof(ModemSetupControl), new FrameworkPropertyMetadata(new SimpleObservableCollection<InitCommandEntry>()));
        public static readonly DependencyProperty InitCommandsProperty = InitCommandsPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TestStatePropertyKey = DependencyProperty.RegisterReadOnly("TestState", typeof(TestState), typeof(ModemSetupControl), new FrameworkPropertyMetadata(TestState.Idle));
        public static readonly DependencyProperty TestStateProperty = TestStatePropertyKey.DependencyProperty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the SerialPorts property. 
        /// </summary>
        public IEnumerable<string> SerialPorts
        {
            get { return (IEnumerable<string>)GetValue(SerialPortsProperty); }
            protected set { SetValue(SerialPortsPropertyKey, value); }
        }

        /// <summary>
        /// Gets the InitCommands property. 
        /// </summary>
        public SimpleObservableCollection<InitCommandEntry> InitCommands
        {
            get { return (SimpleObservableCollection<InitCommandEntry>)GetValue(InitCommandsProperty); }
            protected set { SetValue(InitCommandsPropertyKey, value); }
        }

        /// <summary>
        /// Gets the TestState property. 
        /// </summary>
        public TestState TestState
        {
            get { return (TestState)GetValue(TestStateProperty); }
            protected set { SetValue(TestStatePropertyKey, value); }
        }

        #endregion

        public ModemSetupControl()
        {
            InitializeComponent();
            // UpdateSerialPorts reads comboBoxSerialPorts, so it can only run after
            // InitializeComponent has created that element.
            UpdateSerialPorts();

            DataContextChanged += OnDataContextChanged;
        }

        #region Private Methods

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ModemSettings modemSettings = e.NewValue as ModemSettings;
            if (modemSettings != null)
            {
                comboBoxSerialPorts.SelectedItem = modemSettings.PortName;
                comboBoxSpeed.SelectedItem = modemSettings.BaudRate;
                comboBoxParity.SelectedItem = modemSettings.Parity;
                comboBoxStopBits.SelectedItem = modemSettings.StopBits;
                numericEditorBufferSize.Value = modemSettings.BufferSize;
                passwordBoxPIN.Password = modemSettings.Pin;
                // A fresh collection is assigned each time, so adding or removing entries does not
                // touch the settings object's array until ApplyChanges writes it.
                InitCommands = new SimpleObservableCollection<InitCommandEntry>();
                foreach (string str in modemSettings.InitCommands)
                {
                    // Each stored string is wrapped in an InitCommandEntry; ApplyChanges and
                    // PerformTest unwrap them again through entry.Value.
                    InitCommands.Add(new InitCommandEntry(str));
                }
            }
            else
            {
                // Reset values.
                comboBoxSerialPorts.SelectedItem = string.Empty;
                // FirstOrDefault selects the first listed baud rate, or the element type's default
                // when BaudRates is empty.
                comboBoxSpeed.SelectedItem = ModemSettings.BaudRates.FirstOrDefault();
                comboBoxParity.SelectedItem = Parity.None;
                comboBoxStopBits.SelectedItem = StopBits.One;
                numericEditorBufferSize.Value = 512;
                passwordBoxPIN.Password = string.Empty;
                InitCommands = new SimpleObservableCollection<InitCommandEntry>();
            }
        }

        #region Serial Ports

        private void buttonRefreshCOMs_Click(object sender, RoutedEventArgs e)
        {
            UpdateSerialPorts();
        }

        /// <summary>
        /// Rebuilds the list with an empty-string entry first, followed by the names from
        /// SerialPort.GetPortNames. For example, ports COM1 and COM3 give the list "", COM1, COM3.
        /// The result is assigned to SerialPorts as a new read-only wrapper, so the property raises
        /// a change for anything bound to it.
        /// </summary>
        private void UpdateSerialPorts()
        {
            List<string> allSerialPorts = new List<string>();
            allSerialPorts.Add(string.Empty);

            string[] serialPorts = SerialPort.GetPortNames();
            if (serialPorts != null)
            {
                allSerialPorts.AddRange(serialPorts);
            }
            SerialPorts = allSerialPorts.AsReadOnly();

            // An existing selection is kept; the empty entry is selected only when nothing is
            // selected.
            if (comboBoxSerialPorts.SelectedItem == null)
            {
                comboBoxSerialPorts.SelectedItem = string.Empty;
            }
        }

        #endregion

        #region ApplyChanges Command

        private void commandApplyChanges_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !HasErrors();
            e.Handled = true;
        }

        private void commandApplyChanges_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ModemSettings modemSettings = DataContext as ModemSettings;
            if (modemSettings != null && !HasErrors())
            {
                // The casts require the speed, parity and stop-bit boxes to each hold a selection
                // of the matching type; the string cast for the port also accepts null.
                modemSettings.PortName = (string)comboBoxSerialPorts.SelectedItem;
                modemSettings.BaudRate = (int)comboBoxSpeed.SelectedItem;
                modemSettings.Parity = (Parity)comboBoxParity.SelectedItem;
                modemSettings.StopBits = (StopBits)comboBoxStopBits.SelectedItem;
                modemSettings.BufferSize = (int)numericEditorBufferSize.Value;
                modemSettings.Pin = passwordBoxPIN.Password;
                // The init command entries are flattened back into a string array, keeping the
                // list order.
                modemSettings.InitCommands = InitCommands.Select(entry => entry.Value).ToArray();

                // ConfigureModem receives the same object only after all of its fields have been
                // written.
                ModemProvider.Instance.ConfigureModem(modemSettings);

                DalroVio.Controls.Decorators.Overlay.HideOverlay.Execute(this, this);
            }
            e.Handled = true;
        }
        private bool HasErrors()
        {
            return false;
        }

        #endregion

        #region AddInitCommand Command

        private void commandAddInitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandAddInitCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            InitCommands.Add(new InitCommandEntry());
            e.Handled = true;
        }

        #endregion

        #region RemoveInitCommand Command

        private void commandRemoveInitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Removal is offered only while at least one entry is selected in the list view.
            e.CanExecute = listViewInitCommands != null && listViewInitCommands.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void commandRemoveInitCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (listViewInitCommands != null)
            {
                // The selection is copied to an array first because removing items from
                // InitCommands changes the list view's SelectedItems while it would otherwise be
                // enumerated.
                InitCommandEntry[] entries = listViewInitCommands.SelectedItems.ToArray<InitCommandEntry>();
                foreach(InitCommandEntry entry in entries)
                {
                    InitCommands.Remove(entry);
                }
            }
            e.Handled = true;
        }

        #endregion

        #region PerformTest Command

        private void commandPerformTest_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandPerformTest_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            buttonTest.IsEnabled = false;
            TestState = TestState.Running ;

            // The test uses a new ModemSettings built from the current control values, so the
            // DataContext object is not changed. The controls are read here because this code runs
            // on the UI thread.
            ModemSettings testedModemSettings = new ModemSettings() 
            { 
                PortName = (string)comboBoxSerialPorts.SelectedItem,
                BaudRate = (int)comboBoxSpeed.SelectedItem,
                Parity = (Parity)comboBoxParity.SelectedItem,
                StopBits = (StopBits)comboBoxStopBits.SelectedItem,
                BufferSize = (int)numericEditorBufferSize.Value,
                Pin = passwordBoxPIN.Password,
                InitCommands = InitCommands.Select(entry => entry.Value).ToArray()
            };

            WaitCallback waitCallback = (obj) =>
                {
                    // The settings arrive as the work item's state object and are cast back to
                    // their type here.
                    ModemSettings testModemSettings = (ModemSettings)obj;

                    bool result = ModemProvider.Instance.CheckSettings(testModemSettings);

                    Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The result is applied on the UI thread, and the test button is
                            // enabled again whatever the outcome.
                            TestState = result ? TestState.Succeeded : TestState.Failed;
                            buttonTest.IsEnabled = true;
                        }));
                };

            System.Threading.ThreadPool.QueueUserWorkItem(waitCallback, testedModemSettings);
            e.Handled = true;
        }

        #endregion

        #region Discard Messages

        private void buttonDiscardMessages_Click(object sender, RoutedEventArgs e)
        {
            // The dialog appears only when the provider reports at least one pending message; the
            // count fills the placeholder in the localized message text.
            int messageCount = ModemProvider.Instance.GetPendingQueueCount();
            if (messageCount > 0)
            {
                MessageBoxResult result = MessageBox.Show(Application.Current.MainWindow, 
                    string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.DiscardPendingMessagesMessage, CultureInfo.CurrentCulture), messageCount),
                    LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.DiscardPendingMessagesTitle, CultureInfo.CurrentCulture), 
                    MessageBoxButton.YesNo, MessageBoxImage.Question);

                // Messages are discarded only on an explicit Yes; No or closing the dialog leaves
                // the queue as it is.
                if (result == MessageBoxResult.Yes)
                {
                    ModemProvider.Instance.DiscardPendingMessages();
                }
            }
        }

        #endregion

        #endregion
    }
}
