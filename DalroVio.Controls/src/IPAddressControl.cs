using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls
{
    /// <summary>
    /// Text box for a dotted IPv4 address. Only digits and dots can be typed; the text is mirrored into
    /// <see cref="IpAddress"/> and back. The address is not validated here: callers parse it when they apply it.
    /// </summary>
    public class IPAddressControl : TextBox
    {
        /// <summary>
        /// Binds two-way by default, so the typed address flows back without an explicit binding mode.
        /// </summary>
        public static readonly DependencyProperty IpAddressProperty = DependencyProperty.Register(
            nameof(IpAddress),
            typeof(string),
            typeof(IPAddressControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIpAddressChanged));

        private bool m_isSyncing;

        public IPAddressControl()
        {
            MaxLength = 15;
            DataObject.AddPastingHandler(this, OnPasting);
        }

        /// <summary>
        /// The address as typed, e.g. "192.168.1.10".
        /// </summary>
        public string IpAddress
        {
            get => (string)GetValue(IpAddressProperty);
            set => SetValue(IpAddressProperty, value);
        }

        private static bool IsAddressText(string text)
        {
            return text != null && text.All(c => char.IsDigit(c) || c == '.');
        }

        private static void OnIpAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (IPAddressControl)d;

            if (control.m_isSyncing)
                return;

            control.m_isSyncing = true;
            control.Text = (string)e.NewValue ?? string.Empty;
            control.m_isSyncing = false;
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsAddressText(e.Text))
                e.Handled = true;

            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (m_isSyncing)
                return;

            m_isSyncing = true;
            IpAddress = Text;
            m_isSyncing = false;
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.DataObject.GetData(DataFormats.UnicodeText) as string;

            if (!IsAddressText(text?.Trim()))
                e.CancelCommand();
        }
    }
}
