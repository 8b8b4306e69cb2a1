/*
 * A WPF control that edits a Recipient through a copy of its fields held in dependency properties.
 * When the DataContext changes, the recipient's name, email, phone and two notify flags are copied
 * in, or reset to blanks when the context is not a Recipient. Edits stay on the control until the
 * ApplyChanges command writes them back. That command is enabled only while none of the three text
 * boxes reports a validation error. On load, the text boxes push their text through their bindings
 * so validation reflects the starting values.
 */
using Caliburn.Micro;
using DalroVio.Audio.Extensions.Events.Notification;
using DalroVio.Collections.ObjectModel;
using DalroVio.Windows.Extensions;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Controls.Decorators;

namespace DalroVio.Audio.Extensions.Events
{
    public partial class RecipientControl : UserControl
    {
        /// <summary>
        /// Routed command carrying a Return key gesture, so pressing Return raises it wherever it
        /// is bound; its CanExecute and Executed handlers are below.
        /// </summary>
        public static readonly RoutedCommand    ApplyChanges            = new RoutedCommand("Apply changes", typeof(RecipientControl), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Return) }));

        /// <summary>
        /// The default is a one-item list holding Recipient.DefaultCulture; the constructor
        /// replaces it with the full list.
        /// </summary>
        private static readonly DependencyPropertyKey   AvailableCulturesPropertyKey    = DependencyProperty.RegisterReadOnly("AvailableCultures", typeof(SimpleReadOnlyObservableCollection<CultureInfo>), typeof(RecipientControl), new UIPropertyMetadata(new SimpleObservableCollection<CultureInfo> { Recipient.DefaultCulture }.AsReadOnlyObservable()));
        /// <summary>
        /// Public identifier for reading and binding; setting needs the private key, so only this
        /// class can change the value.
        /// </summary>
        public static readonly DependencyProperty       AvailableCulturesProperty       = AvailableCulturesPropertyKey.DependencyProperty;
        /// <summary>
        /// When true, applying changes also runs UICommands.AddRecipient with the edited Recipient.
        /// </summary>
        public static readonly DependencyProperty       IsNewRecipientProperty          = DependencyProperty.Register("IsNewRecipient", typeof(Boolean), typeof(RecipientControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// These five properties hold the edited copy; the bound Recipient is not touched until
        /// ApplyChanges runs.
        /// </summary>
        public static readonly DependencyProperty       RecipientNameProperty           = DependencyProperty.Register("RecipientName", typeof(String), typeof(RecipientControl), new FrameworkPropertyMetadata(String.Empty));
        public static readonly DependencyProperty       RecipientEmailProperty          = DependencyProperty.Register("RecipientEmail", typeof(String), typeof(RecipientControl), new FrameworkPropertyMetadata(String.Empty));
        public static readonly DependencyProperty       RecipientPhoneProperty          = DependencyProperty.Register("RecipientPhone", typeof(String), typeof(RecipientControl), new FrameworkPropertyMetadata(String.Empty));
        public static readonly DependencyProperty       NotifyByEmailProperty           = DependencyProperty.Register("NotifyByEmail", typeof(Boolean), typeof(RecipientControl), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty       NotifyBySMSProperty             = DependencyProperty.Register("NotifyBySMS", typeof(Boolean), typeof(RecipientControl), new FrameworkPropertyMetadata(false));


        public SimpleReadOnlyObservableCollection<CultureInfo> AvailableCultures
        {
            get { return (SimpleReadOnlyObservableCollection<CultureInfo>)GetValue(AvailableCulturesProperty); }
            // Uses the key because the public property is read-only.
            private set { SetValue(AvailableCulturesPropertyKey, value); }
        }

        public Boolean IsNewRecipient
        {
            get { return (Boolean)GetValue(IsNewRecipientProperty); }
            set { SetValue(IsNewRecipientProperty, value); }
        }

        public String RecipientName
        {
            get { return (String)GetValue(RecipientNameProperty); }
            set { SetValue(RecipientNameProperty, value); }
        }

        public String RecipientEmail
        {
            get { return (String)GetValue(RecipientEmailProperty); }
            set { SetValue(RecipientEmailProperty, value); }
        }

        public String RecipientPhone
        {
            get { return (String)GetValue(RecipientPhoneProperty); }
            set { SetValue(RecipientPhoneProperty, value); }
        }
	
        public Boolean NotifyByEmail
        {
            get { return (Boolean)GetValue(NotifyByEmailProperty); }
            set { SetValue(NotifyByEmailProperty, value); }
        }

        public Boolean NotifyBySMS
        {
            get { return (Boolean)GetValue(NotifyBySMSProperty); }
            set { SetValue(NotifyBySMSProperty, value); }
        }



        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="RecipientControl"/>.
        /// </summary>
        public RecipientControl()
        {
            // Loads the XAML and creates the named text boxes that OnLoaded and HasErrors read.
            InitializeComponent();
            DataContextChanged  +=  OnDataContextChanged;
            Loaded              +=  OnLoaded;
            UpdateAvailableCultures();
        }

        /// <summary>
        /// Builds the culture list with the default culture first, then each culture
        /// GetAvailableLocalizationCultures returns for the entry assembly across all
        /// subdirectories. No duplicate check is made, so the default culture appears twice if the
        /// search also yields it.
        /// </summary>
        private void UpdateAvailableCultures()
        {
            SimpleObservableCollection<CultureInfo> availableCultures = new SimpleObservableCollection<CultureInfo>();
            availableCultures.Add(Recipient.DefaultCulture);
            foreach (CultureInfo culture in Assembly.GetEntryAssembly().GetAvailableLocalizationCultures(SearchOption.AllDirectories))
            {
                availableCultures.Add(culture);
            }
            // Wrapped as read-only so consumers can observe the list but not change it.
            this.AvailableCultures = availableCultures.AsReadOnlyObservable();
        }

        /// <summary>
        /// Handles the <see cref="FrameworkElement.DataContextChanged"/> event.
        /// </summary>
        /// <param name="sender">L'oggetto chiamante.</param>
        /// <param name="e">Dati evento.</param>
        private void OnDataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as cast gives null both for a null context and for any non-Recipient object, and
            // both cases take the reset branch.
            Recipient newRecipient = e.NewValue as Recipient;
            if (newRecipient != null)
            {
                // Values are copied rather than bound, so leaving without applying leaves the
                // Recipient unchanged.
                this.RecipientName  = newRecipient.Name;
                this.RecipientEmail = newRecipient.Email;
                this.RecipientPhone = newRecipient.PhoneNumber;
                this.NotifyByEmail  = newRecipient.NotifyByEmail;
                this.NotifyBySMS    = newRecipient.NotifyBySMS;
            }
            else
            {
                // Resets to the same defaults as the property metadata, giving a blank form.
                this.RecipientName  = String.Empty;
                this.RecipientEmail = String.Empty;
                this.RecipientPhone = String.Empty;
                this.NotifyByEmail  = false;
                this.NotifyBySMS    = false;
            }
        }

        /// <summary>
        /// Calling UpdateSource runs each binding's validation on the current text. A starting
        /// value that fails its rule therefore disables ApplyChanges before any edit. A text box
        /// with no binding on Text is skipped.
        /// </summary>
        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression = textBoxName.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();
            
            bindingExpression = textBoxMail.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();

            bindingExpression = textBoxPhone.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();
        }

		private void commandApplyChanges_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            // Marking the event handled stops it from routing further up the tree.
            e.CanExecute = !HasErrors();
            e.Handled = true;
		}

        private void commandApplyChanges_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            // With a null or non-Recipient DataContext nothing is written and the overlay stays
            // open.
            Recipient recipient = this.DataContext as Recipient;
            // HasErrors is checked again so that errors present at execution time also block the
            // write.
            if (recipient != null && !HasErrors())
            {
                recipient.Name = this.RecipientName;
                recipient.Email = this.RecipientEmail;
                recipient.PhoneNumber = this.RecipientPhone;
                recipient.NotifyByEmail = this.NotifyByEmail;
                recipient.NotifyBySMS = this.NotifyBySMS;
                // AddRecipient runs after the fields are written, so the added recipient carries
                // the edited values.
                if (IsNewRecipient)
                {
                    UICommands.AddRecipient.Execute(recipient, this);
                }
                // Only after a successful write does the control ask Overlay to hide itself.
                Overlay.TryHideOverlay(this, (string)null);
            }
        }

        /// <summary>
        /// Verifica caso di errori di validazione.
        /// </summary>
        /// <returns><b>true</b> se errori di validazione sono presenti; <b>false</b> altrimenti.</returns>
        private Boolean HasErrors()
        {
            // True when any of the three text boxes has a validation error; the two notify flags
            // are not checked.
            return System.Windows.Controls.Validation.GetHasError(textBoxName) || System.Windows.Controls.Validation.GetHasError(textBoxMail) || System.Windows.Controls.Validation.GetHasError(textBoxPhone);
        }

    }
}
