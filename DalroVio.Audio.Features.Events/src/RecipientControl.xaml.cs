using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Features.Events.Notification;
using DalroVio.Controls.Decorators;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Features.Events
{
    /// <summary>
    /// Interaction logic for RecipientControl.xaml
    /// </summary>
    public partial class RecipientControl : UserControl
    {
        #region RoutedCommands

        /// <summary>
        /// Apply changes.
        /// </summary>
        public static readonly RoutedCommand ApplyChanges = new RoutedCommand("Apply changes", typeof(RecipientControl), new InputGestureCollection {new KeyGesture(Key.Return)});

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Until the constructor runs UpdateAvailableCultures, the language list holds only the
        /// default recipient culture. The same read-only collection object is shared as the default
        /// by every instance.
        /// </summary>
        private static readonly DependencyPropertyKey AvailableCulturesPropertyKey =
            DependencyProperty.RegisterReadOnly("AvailableCultures", typeof(Collections.ObjectModel.SimpleReadOnlyObservableCollection<CultureInfo>), typeof(RecipientControl),
                                                new UIPropertyMetadata(new Collections.ObjectModel.SimpleObservableCollection<CultureInfo> {Notification.Recipient.DefaultCulture}.AsReadOnlyObservable()));

        /// <summary>
        /// Gets the available cultures.
        /// </summary>
        /// <value>The available cultures.</value>
        public Collections.ObjectModel.SimpleReadOnlyObservableCollection<CultureInfo> AvailableCultures
        {
            get { return (Collections.ObjectModel.SimpleReadOnlyObservableCollection<CultureInfo>) GetValue(AvailableCulturesProperty); }
            private set { SetValue(AvailableCulturesPropertyKey, value); }
        }

        /// <summary>
        /// Identifies the AvailableCultures dependency property.
        /// </summary>
        public static readonly DependencyProperty AvailableCulturesProperty = AvailableCulturesPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the IsNewRecipient dependency property.
        /// </summary>
        public static readonly DependencyProperty IsNewRecipientProperty =
            DependencyProperty.Register("IsNewRecipient", typeof(bool), typeof(RecipientControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether the recipient is new or being edited.
        /// </summary>
        /// <value><c>true</c> if the recipient is new; <c>false</c>, otherwise.</value>
        public bool IsNewRecipient
        {
            get { return (bool) GetValue(IsNewRecipientProperty); }
            set { SetValue(IsNewRecipientProperty, value); }
        }

        /// <summary>
        /// Identifies the RecipientName dependency property.
        /// </summary>
        public static readonly DependencyProperty RecipientNameProperty =
            DependencyProperty.Register("RecipientName", typeof(string), typeof(RecipientControl), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the name of the recipient.
        /// </summary>
        /// <value>The name of the recipient.</value>
        public string RecipientName
        {
            get { return (string) GetValue(RecipientNameProperty); }
            set { SetValue(RecipientNameProperty, value); }
        }

        /// <summary>
        /// Identifies the RecipientEmail dependency property.
        /// </summary>
        public static readonly DependencyProperty RecipientEmailProperty =
            DependencyProperty.Register("RecipientEmail", typeof(string), typeof(RecipientControl), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the recipient email.
        /// </summary>
        /// <value>The recipient email.</value>
        public string RecipientEmail
        {
            get { return (string) GetValue(RecipientEmailProperty); }
            set { SetValue(RecipientEmailProperty, value); }
        }

        /// <summary>
        /// Identifies the RecipientPhone dependency property.
        /// </summary>
        public static readonly DependencyProperty RecipientPhoneProperty =
            DependencyProperty.Register("RecipientPhone", typeof(string), typeof(RecipientControl), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the recipient phone.
        /// </summary>
        /// <value>The recipient phone.</value>
        public string RecipientPhone
        {
            get { return (string) GetValue(RecipientPhoneProperty); }
            set { SetValue(RecipientPhoneProperty, value); }
        }

        /// <summary>
        /// Identifies the NotifyByEmail dependency property.
        /// </summary>
        public static readonly DependencyProperty NotifyByEmailProperty =
            DependencyProperty.Register("NotifyByEmail", typeof(bool), typeof(RecipientControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether to notify by email.
        /// </summary>
        /// <value><c>true</c> if notify by email; <c>false</c>, otherwise.</value>
        public bool NotifyByEmail
        {
            get { return (bool) GetValue(NotifyByEmailProperty); }
            set { SetValue(NotifyByEmailProperty, value); }
        }

        /// <summary>
        /// Identifies the NotifyBySMS dependency property.
        /// </summary>
        public static readonly DependencyProperty NotifyBySMSProperty =
            DependencyProperty.Register("NotifyBySMS", typeof(bool), typeof(RecipientControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether to notify by SMS.
        /// </summary>
        /// <value><c>true</c> if notify by SMS; <c>false</c>, otherwise.</value>
        public bool NotifyBySMS
        {
            get { return (bool) GetValue(NotifyBySMSProperty); }
            set { SetValue(NotifyBySMSProperty, value); }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RecipientControl" /> class.
        /// </summary>
        public RecipientControl()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;

            UpdateAvailableCultures();
        }

        private void UpdateAvailableCultures()
        {
            var localCultures = new Collections.ObjectModel.SimpleObservableCollection<CultureInfo> {Notification.Recipient.DefaultCulture};
            // Localization cultures found anywhere below the entry assembly's directory are
            // appended after the default. The default therefore always stays first, even when no
            // other culture is found.
            foreach (var culture in Assembly.GetEntryAssembly().GetAvailableLocalizationCultures(SearchOption.AllDirectories))
            {
                localCultures.Add(culture);
            }

            // The list is exposed read-only, so the combo box can show it but callers cannot
            // change it. The private setter is the only way to replace it.
            AvailableCultures = localCultures.AsReadOnlyObservable();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not a Recipient, null included, clears every field. The form
            // then starts empty rather than keeping the previous person's values.
            var recipient = e.NewValue as Recipient;
            if (recipient != null)
            {
                // The dependency properties take copies of the recipient's values, so edits stay
                // on the control until Apply writes them back. Culture is not copied; the combo
                // box binds it straight to the DataContext.
                RecipientName = recipient.Name;
                RecipientEmail = recipient.Email;
                RecipientPhone = recipient.PhoneNumber;
                NotifyByEmail = recipient.NotifyByEmail;
                NotifyBySMS = recipient.NotifyBySMS;
            }
            else
            {
                RecipientName = string.Empty;
                RecipientEmail = string.Empty;
                RecipientPhone = string.Empty;
                NotifyByEmail = NotifyBySMS = false;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Pushing each text box value back to its source at load time runs the bindings'
            // validation on the initial values. Without this, an empty or invalid field shows no
            // error, and Apply stays enabled until the user types.
            var bindingExpression = textBoxName.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();

            bindingExpression = textBoxMail.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();

            bindingExpression = textBoxPhone.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
        }

        private void commandApplyChanges_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the event handled stops CanExecute from routing further, so this control
            // alone decides whether Apply is enabled.
            e.CanExecute = !HasErrors();
            e.Handled = true;
        }

        private void commandApplyChanges_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var recipient = DataContext as Recipient;
            // This repeats the validation check because Execute can be invoked directly, without
            // CanExecute being queried first.
            if (recipient == null ||
                HasErrors()) return;

            // The fields are copied before AddRecipient runs, so a new recipient is added with its
            // final values.
            recipient.Name = RecipientName;
            recipient.Email = RecipientEmail;
            recipient.PhoneNumber = RecipientPhone;
            recipient.NotifyByEmail = NotifyByEmail;
            recipient.NotifyBySMS = NotifyBySMS;

            // An edited recipient is already in the list and only needs its fields updated. Only a
            // new one is added.
            if (IsNewRecipient)
            {
                UICommands.AddRecipient.Execute(recipient, this);
            }

            // The overlay is hidden only after a successful apply. An early return leaves the form
            // open for correction.
            Overlay.TryHideOverlay(this, (string)null);
        }

        private bool HasErrors()
        {
            // Only the three text boxes carry validation. The language and notification choices
            // never block Apply.
            return System.Windows.Controls.Validation.GetHasError(textBoxName) ||
                   System.Windows.Controls.Validation.GetHasError(textBoxMail) ||
                   System.Windows.Controls.Validation.GetHasError(textBoxPhone);
        }

    }
}
