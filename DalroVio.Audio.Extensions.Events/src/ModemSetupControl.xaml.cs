/*
 * Hosts a WPF editor for serial modem settings: port, baud rate, parity, stop bits, buffer size,
 * PIN and a list of init commands. When the DataContext changes, the control copies a
 * ModemSettings model into its own fields, or loads defaults if there is no model, and edits stay
 * local until ApplyChanges writes them back. ApplyChanges then passes the model to
 * ModemProvider.Instance.ConfigureModem and hides the overlay. PerformTest builds a separate
 * snapshot of the current inputs and checks it on a thread-pool thread. The result comes back to
 * the UI thread through the Dispatcher and sets TestState. SerialPorts, InitCommands and TestState
 * are read-only dependency properties for binding, writable only through their private keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Extensions.Events.Localization;
using DalroVio.Audio.Extensions.Events.Notification;
using DalroVio.Collections.ObjectModel;
using static DalroVio.Controls.Decorators.Overlay;
using DalroVio.Extensions;
using InitCommandEntry = DalroVio.Audio.Features.Events.InitCommandEntry;
using ModemSettings = DalroVio.Audio.Features.Events.Notification.ModemSettings;
using ModemProvider = DalroVio.Audio.Features.Events.Notification.ModemProvider;
using DalroVio.Windows.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace DalroVio.Audio.Extensions.Events
{
    /// <summary>
    /// Interaction logic for the modem setup control (COM port, connection speed, parity, stop bits, PIN and init commands)
    /// </summary>
    public partial class ModemSetupControl : UserControl
    {
        public ModemSetupControl()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent because UpdateSerialPorts touches
            // comboBoxSerialPorts, which is created there.
            this.UpdateSerialPorts();

            // The handler runs only when the DataContext changes, so a model must be assigned
            // after construction to reach the inputs.
            this.DataContextChanged += this.OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Anything that is not a ModemSettings, including null, takes the default branch
            // below.
            var model = e.NewValue as ModemSettings;
            if (model != null)
            {
                this.comboBoxSerialPorts.SelectedItem = model.PortName;
                this.comboBoxSpeed.SelectedItem = model.BaudRate;
                this.comboBoxParity.SelectedItem = model.Parity;
                this.comboBoxStopBits.SelectedItem = model.StopBits;
                this.numericEditorBufferSize.Value = model.BufferSize;
                this.passwordBoxPIN.Password = model.Pin;
                // A fresh collection is made for each model, so entries added or removed for an
                // earlier model do not carry over. The model's strings are wrapped in entries
                // rather than shared.
                this.InitCommands = new SimpleObservableCollection<InitCommandEntry>();
                foreach (string str in model.InitCommands)
                    this.InitCommands.Add(new InitCommandEntry(str));
            }
            else
            {
                // The empty string matches the empty first entry that UpdateSerialPorts always
                // puts in SerialPorts.
                this.comboBoxSerialPorts.SelectedItem = string.Empty;
                this.comboBoxSpeed.SelectedItem = ModemSettings.BaudRates.FirstOrDefault();
                this.comboBoxParity.SelectedItem = Parity.None;
                this.comboBoxStopBits.SelectedItem = StopBits.One;
                // This is the default buffer size when no model is present.
                this.numericEditorBufferSize.Value = 512;
                this.passwordBoxPIN.Password = string.Empty;
                this.InitCommands = new SimpleObservableCollection<InitCommandEntry>();
            }
        }

        #region Public members

        /// <summary>
        /// The setter goes through SerialPortsPropertyKey, so outside code can read and bind to
        /// this property but cannot change it.
        /// </summary>
        public IEnumerable<string> SerialPorts
        {
            get { return (IEnumerable<string>)this.GetValue(ModemSetupControl.SerialPortsProperty); }
            protected set { this.SetValue(ModemSetupControl.SerialPortsPropertyKey, value); }
        }

        public SimpleObservableCollection<InitCommandEntry> InitCommands
        {
            get { return (SimpleObservableCollection<InitCommandEntry>)this.GetValue(ModemSetupControl.InitCommandsProperty); }
            protected set { this.SetValue(ModemSetupControl.InitCommandsPropertyKey, value); }
        }

        /// <summary>
        /// Moves from Idle to Running when a test starts, then to Succeeded or Failed when
        /// CheckSettings returns.
        /// </summary>
        public TestState TestState
        {
            get { return (TestState)this.GetValue(ModemSetupControl.TestStateProperty); }
            protected set { this.SetValue(ModemSetupControl.TestStatePropertyKey, value); }
        }

        #endregion

        #region GUI methods

        private void buttonRefreshCOMs_Click(object sender, RoutedEventArgs e)
        {
            this.UpdateSerialPorts();
        }

        private void UpdateSerialPorts()
        {
            List<string> serialPorts = new List<string>();
            // The leading empty entry stands for no port selected, so the list is never empty even
            // when no ports exist.
            serialPorts.Add(string.Empty);
            string[] portNames = SerialPort.GetPortNames();
            if (portNames != null)
                serialPorts.AddRange(portNames);
            // The list is wrapped read-only before it is stored, so bindings cannot add items to
            // it.
            this.SerialPorts = serialPorts.AsReadOnly();

            // The fallback to the empty entry applies only when nothing is selected; an existing
            // selection is left as it is.
            if (this.comboBoxSerialPorts.SelectedItem == null)
                this.comboBoxSerialPorts.SelectedItem = string.Empty;
        }

        #endregion

        #region Command ApplyChanges

        public static readonly RoutedCommand ApplyChanges = new RoutedCommand("Apply changes", typeof(ModemSetupControl));

        private void commandApplyChanges_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Whether Apply is enabled depends only on HasErrors.
            e.CanExecute = !this.HasErrors();
            e.Handled = true;
        }

        private void commandApplyChanges_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ModemSettings model = this.DataContext as ModemSettings;
            // HasErrors is checked again because Executed can be reached without a prior
            // CanExecute query.
            if (model != null && !this.HasErrors())
            {
                // The casts assume every combo box holds a selected item of the matching type;
                // with no selection, the unboxing casts to int and the enums throw.
                model.PortName = (string)this.comboBoxSerialPorts.SelectedItem;
                model.BaudRate = (int)this.comboBoxSpeed.SelectedItem;
                model.Parity = (Parity)this.comboBoxParity.SelectedItem;
                model.StopBits = (StopBits)this.comboBoxStopBits.SelectedItem;
                model.BufferSize = (int)this.numericEditorBufferSize.Value;
                model.Pin = this.passwordBoxPIN.Password;
                // Entries are turned back into a new string array, so later edits to the list do
                // not change the model until the next Apply.
                model.InitCommands = this.InitCommands.Select(entry => entry.Value).ToArray();
                // The provider is called only after every field on the model has been updated.
                ModemProvider.Instance.ConfigureModem(model);
                HideOverlay.Execute(this, this);
            }
            e.Handled = true;
        }

        private bool HasErrors()
        {
            return false;
        }

        #endregion

        #region Command AddInitCommand

        public static readonly RoutedCommand AddInitCommand = new RoutedCommand("Add init command", typeof(ModemSetupControl));

        private void commandAddInitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandAddInitCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.InitCommands.Add(new InitCommandEntry());
            e.Handled = true;
        }

        #endregion

        #region Command RemoveInitCommand

        public static readonly RoutedCommand RemoveInitCommand = new RoutedCommand("Remove init command", typeof(ModemSetupControl));

        private void commandRemoveInitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The null check covers the time before InitializeComponent has created the list view.
            e.CanExecute = this.listViewInitCommands != null && this.listViewInitCommands.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void commandRemoveInitCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.listViewInitCommands != null)
            {
                // SelectedItems is copied first because removing items from InitCommands changes
                // the selection while the loop runs. For example, with two entries selected, both
                // are captured before either is removed.
                foreach (InitCommandEntry entry in this.listViewInitCommands.SelectedItems.ToArray<InitCommandEntry>())
                    this.InitCommands.Remove(entry);
            }
            e.Handled = true;
        }

        #endregion

        #region Command PerformTest

        public static readonly RoutedCommand PerformTest = new RoutedCommand("Perform test", typeof(ModemSetupControl));

        private void commandPerformTest_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandPerformTest_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The button stays disabled until the dispatcher callback re-enables it, which stops a
            // second test from starting from it while one is running.
            this.buttonTest.IsEnabled = false;
            this.TestState = TestState.Running;
            // The snapshot is read on the UI thread and kept apart from the DataContext, so a test
            // never changes the bound model.
            ModemSettings model = new ModemSettings()
            {
                PortName = (string)this.comboBoxSerialPorts.SelectedItem,
                BaudRate = (int)this.comboBoxSpeed.SelectedItem,
                Parity = (Parity)this.comboBoxParity.SelectedItem,
                StopBits = (StopBits)this.comboBoxStopBits.SelectedItem,
                BufferSize = (int)this.numericEditorBufferSize.Value,
                Pin = this.passwordBoxPIN.Password,
                InitCommands = this.InitCommands.Select(entry => entry.Value).ToArray(),
            };
            // CheckSettings runs off the UI thread so the control stays responsive while the modem
            // is checked.
            WaitCallback action = (object obj) =>
                {
                    ModemSettings modelToTest = (ModemSettings)obj;
                    bool result = ModemProvider.Instance.CheckSettings(modelToTest);
                    // TestState and buttonTest belong to the UI thread, so the result is posted
                    // back through the Dispatcher.
                    this.Dispatcher.BeginInvoke(() =>
                        {
                            this.TestState = result ? TestState.Succeeded : TestState.Failed;
                            this.buttonTest.IsEnabled = true;
                        });
                };
            // The snapshot is passed as the work item state and cast back to ModemSettings inside
            // the callback.
            ThreadPool.QueueUserWorkItem(action, model);
            e.Handled = true;
        }

        #endregion

        private void buttonDiscardMessages_Click(object sender, RoutedEventArgs e)
        {
            // With a count of zero, no prompt is shown and nothing is discarded.
            int queueCount = ModemProvider.Instance.GetPendingQueueCount();
            // The pending count is formatted into the localized message. Messages are discarded
            // only if the user answers Yes.
            if (queueCount > 0 &&
                MessageBox.Show(Application.Current.MainWindow,
                                    string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.DiscardPendingMessagesMessage, CultureInfo.CurrentCulture), queueCount),
                                    LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.DiscardPendingMessagesTitle, CultureInfo.CurrentCulture),
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Question)
                                        == MessageBoxResult.Yes)
            {
                ModemProvider.Instance.DiscardPendingMessages();
            }
        }
        
        #region Dependency properties

        /// <summary>
        /// Until UpdateSerialPorts runs, the list holds a single empty entry, which matches the
        /// no-port selection.
        /// </summary>
        private static readonly DependencyPropertyKey SerialPortsPropertyKey = DependencyProperty.RegisterReadOnly("SerialPorts", typeof(IEnumerable<String>), typeof(ModemSetupControl), new FrameworkPropertyMetadata(new string[] { string.Empty }));
        /// <summary>
        /// Identifies the SerialPorts dependency property
        /// </summary>
        public static readonly DependencyProperty SerialPortsProperty = SerialPortsPropertyKey.DependencyProperty;

        /// <summary>
        /// This default collection is one static instance shared by every ModemSetupControl until
        /// OnDataContextChanged gives the control its own.
        /// </summary>
        private static readonly DependencyPropertyKey InitCommandsPropertyKey = DependencyProperty.RegisterReadOnly("InitCommands", typeof(SimpleObservableCollection<InitCommandEntry>), typeof(ModemSetupControl), new FrameworkPropertyMetadata(new SimpleObservableCollection<InitCommandEntry>()));
        /// <summary>
        /// Identifies the InitCommands dependency property
        /// </summary>
        public static readonly DependencyProperty InitCommandsProperty = InitCommandsPropertyKey.DependencyProperty;

        /// <summary>
        /// A new control starts with Idle until the first test is run.
        /// </summary>
        private static readonly DependencyPropertyKey TestStatePropertyKey = DependencyProperty.RegisterReadOnly("TestState", typeof(TestState), typeof(ModemSetupControl), new FrameworkPropertyMetadata(TestState.Idle));
        /// <summary>
        /// Identifies the TestState dependency property
        /// </summary>
        public static readonly DependencyProperty TestStateProperty = TestStatePropertyKey.DependencyProperty;

        #endregion
    }
}
