/*
 * A WPF user control whose code-behind only declares six styleable dependency properties: LED
 * visibility, lit state and brush, ruler bar visibility, value visibility and inversion. It
 * registers no change callbacks and holds no logic, so any visual effect of these values comes
 * from the XAML bindings on the control. Hosts set them directly or bind them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for MeterControl.xaml
    /// </summary>
    public partial class MeterControl : UserControl
    {
        #region ValueVisibilityProperty
        /// <summary>
        /// Each property is registered with plain FrameworkPropertyMetadata holding only a default:
        /// the three visibilities default to Visible, the two flags to false. There are no coerce
        /// or validate callbacks, so any value of the property type is accepted.
        /// </summary>
        public static readonly DependencyProperty LedVisibilityProperty = DependencyProperty.Register(nameof(LedVisibility), typeof(Visibility), typeof(MeterControl), new FrameworkPropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IsLedLitProperty = DependencyProperty.Register(nameof(IsLedLit), typeof(bool), typeof(MeterControl), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty RulerBarVisibilityProperty = DependencyProperty.Register(nameof(RulerBarVisibility), typeof(Visibility), typeof(MeterControl), new FrameworkPropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Brushes.Red is a frozen, shared brush, so the default LED brush cannot be modified in
        /// place; assign a new brush instead.
        /// </summary>
        public static readonly DependencyProperty LedBrushProperty = DependencyProperty.Register(nameof(LedBrush), typeof(Brush), typeof(MeterControl), new FrameworkPropertyMetadata(Brushes.Red));
        public static readonly DependencyProperty ValueVisibilityProperty = DependencyProperty.Register(nameof(ValueVisibility), typeof(Visibility), typeof(MeterControl), new FrameworkPropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IsMeterInvertedProperty = DependencyProperty.Register(nameof(IsMeterInverted), typeof(bool), typeof(MeterControl), new FrameworkPropertyMetadata(false));
        #endregion

        #region IsMeterInverted
        /// <summary>
        /// XAML and bindings set the value through SetValue on the registered property and skip
        /// this wrapper, so logic added to any of these setters would not run in those cases.
        /// </summary>
        public bool IsMeterInverted
        {
            get { return (bool)GetValue(IsMeterInvertedProperty); }
            set { SetValue(IsMeterInvertedProperty, value); ; }
        }
        #endregion

        #region ValueVisibility
        public Visibility ValueVisibility
        {
            get { return (Visibility)GetValue(ValueVisibilityProperty); }
            set { SetValue(ValueVisibilityProperty, value); ; }
        }
        #endregion

        #region LedVisibility
        public Visibility LedVisibility
        {
            get { return (Visibility)GetValue(LedVisibilityProperty); }
            set { SetValue(LedVisibilityProperty, value); ; }
        }
        #endregion

        #region IsLedLit
        public bool IsLedLit
        {
            get { return (bool)GetValue(IsLedLitProperty); }
            set { SetValue(IsLedLitProperty, value); ; }
        }
        #endregion

        #region RulerBarVisibility
        public Visibility RulerBarVisibility
        {
            get { return (Visibility)GetValue(RulerBarVisibilityProperty); }
            set { SetValue(RulerBarVisibilityProperty, value); ; }
        }
        #endregion

        public Brush LedBrush
        {
            get { return (Brush)GetValue(LedBrushProperty); }
            set { SetValue(LedBrushProperty, value); ; }
        }
        
        /// <summary>
        /// InitializeComponent loads the XAML, which builds the visual tree these properties bind
        /// into.
        /// </summary>
        public MeterControl()
        {
            InitializeComponent();

          
        }

    }
}
