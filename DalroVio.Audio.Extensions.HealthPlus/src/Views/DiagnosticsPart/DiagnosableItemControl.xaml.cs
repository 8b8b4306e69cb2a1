/*
 * Reusable WPF control that exposes two description strings and a DiagnosableItem as dependency
 * properties. Host XAML can bind values into them, and the control's own markup can bind to them
 * in turn. The code-behind has no logic beyond loading the markup, and each CLR property simply
 * wraps GetValue and SetValue on its registered property.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart
{
    using System.Windows;
    using System.Windows.Controls;
    using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

    /// <summary>Interaction logic for DiagnosableItemControl.xaml.</summary>
    public partial class DiagnosableItemControl : UserControl {
        /// <summary>
        /// Registered with a null default, so the main description stays empty until a host sets or
        /// binds it.
        /// </summary>
        public static readonly DependencyProperty MainDescriptionProperty =
            DependencyProperty.Register(nameof(MainDescription), typeof(string), typeof(DiagnosableItemControl), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty SecondaryDescriptionProperty =
            DependencyProperty.Register(nameof(SecondaryDescription), typeof(string), typeof(DiagnosableItemControl), new PropertyMetadata(default(string)));

        /// <summary>
        /// Holds the DiagnosableItem the control shows; it defaults to null until a host assigns or
        /// binds one.
        /// </summary>
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register(nameof(Item), typeof(DiagnosableItem), typeof(DiagnosableItemControl), new PropertyMetadata(default(DiagnosableItem)));

        #region constructors
        public DiagnosableItemControl() {
            this.InitializeComponent();
        } //ctor

        #endregion

        #region properties

        public string? MainDescription {
            get => (string?)this.GetValue(MainDescriptionProperty);
            set => this.SetValue(MainDescriptionProperty, value);
        }
        public string? SecondaryDescription {
            get => (string?)this.GetValue(SecondaryDescriptionProperty);
            set => this.SetValue(SecondaryDescriptionProperty, value);
        }
        public DiagnosableItem? Item {
            get => (DiagnosableItem?)this.GetValue(ItemProperty);
            set => this.SetValue(ItemProperty, value);
        }

        #endregion
    } //class
} //ns
