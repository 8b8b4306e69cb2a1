using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls
{
    /// <summary>
    /// A <see cref="PasswordBox"/> whose password is a bindable dependency property (<see cref="Password"/>,
    /// two-way by default), kept in step with what the user types.
    /// </summary>
    public class ArmoniaPasswordBox : ContentControl
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
            "Password", typeof(string), typeof(ArmoniaPasswordBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        private readonly PasswordBox m_passwordBox;
        private bool m_isUpdating;

        static ArmoniaPasswordBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ArmoniaPasswordBox), new FrameworkPropertyMetadata(typeof(ArmoniaPasswordBox)));
        }

        public ArmoniaPasswordBox()
        {
            m_passwordBox = new PasswordBox();
            m_passwordBox.PasswordChanged += OnPasswordBoxPasswordChanged;
            Content = m_passwordBox;
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// The inner box, e.g. for a <see cref="PasswordBoxEye"/>.
        /// </summary>
        public PasswordBox PasswordBox => m_passwordBox;

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (ArmoniaPasswordBox)d;
            if (box.m_isUpdating)
                return;
            box.m_isUpdating = true;
            box.m_passwordBox.Password = (string)e.NewValue ?? string.Empty;
            box.m_isUpdating = false;
        }

        private void OnPasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (m_isUpdating)
                return;
            m_isUpdating = true;
            SetCurrentValue(PasswordProperty, m_passwordBox.Password);
            m_isUpdating = false;
        }
    }
}
