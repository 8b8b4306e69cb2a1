/*
 * Chart control for impedance data. It exposes bounds, an autoscaling flag and ItemsControl-style
 * panel, source and template properties as dependency properties for its XAML to bind. When its
 * ChartInfoControl tooltip loads, a handler registers the left ruler and the horizontal ruler as
 * chart info providers, each with its own unit label template. The unload handler removes the same
 * two, so the registrations follow the tooltip's time in the visual tree.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart {
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using DalroVio.Audio.Extensions.HealthPlus.Models;
    using DalroVio.Controls;
    using DalroVio.Controls.Charting;

    /// <summary>Interaction logic for ImpedanceGraph.xaml.</summary>
    public partial class ImpedanceGraph : UserControl {
        /// <summary>
        /// All five properties start at their type default: null for the reference types and false
        /// for IsAutoscaling.
        /// </summary>
        public static readonly DependencyProperty BoundsProperty = DependencyProperty.Register(nameof(Bounds), typeof(GraphBounds), typeof(ImpedanceGraph), new PropertyMetadata(default(GraphBounds)));
        public static readonly DependencyProperty IsAutoscalingProperty = DependencyProperty.Register(nameof(IsAutoscaling), typeof(bool), typeof(ImpedanceGraph), new PropertyMetadata(default(bool)));
        public static readonly DependencyProperty ItemsPanelProperty = DependencyProperty.Register(nameof(ItemsPanel), typeof(ItemsPanelTemplate), typeof(ImpedanceGraph), new PropertyMetadata(default(ItemsPanelTemplate)));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ImpedanceGraph), new PropertyMetadata(default(IEnumerable)));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(ImpedanceGraph), new PropertyMetadata(default(DataTemplate)));

        #region constructors
        public ImpedanceGraph() {
            this.InitializeComponent();
        } //ctor

        #endregion

        #region properties

        public GraphBounds? Bounds {
            get => (GraphBounds)this.GetValue(BoundsProperty);
            set => this.SetValue(BoundsProperty, value);
        }

        public bool IsAutoscaling {
            get => (bool)this.GetValue(IsAutoscalingProperty);
            set => this.SetValue(IsAutoscalingProperty, value);
        }
        public ItemsPanelTemplate? ItemsPanel {
            get => (ItemsPanelTemplate?)this.GetValue(ItemsPanelProperty);
            set => this.SetValue(ItemsPanelProperty, value);
        }
        public IEnumerable? ItemsSource {
            get => (IEnumerable?)this.GetValue(ItemsSourceProperty);
            set => this.SetValue(ItemsSourceProperty, value);
        }
        public DataTemplate? ItemTemplate {
            get => (DataTemplate?)this.GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        #endregion


        /// <summary>
        /// The handler is attached to the ChartInfoControl itself, so sender is cast directly, and
        /// a sender of any other type throws an InvalidCastException.
        /// </summary>
        private void ChartInfoTooltip_OnLoaded(object sender, RoutedEventArgs e)
        {
            var provider = (ChartInfoControl)sender;
            // Both rulers must also implement IProvideChartInfo; the casts throw if either does
            // not. The vertical ruler is paired with the ohm template and the horizontal ruler
            // with the Hz template.
            provider.RegisterChartInfoProvider((IProvideChartInfo)this.RulerLeft, "{{Y}}ohm", 1);
            provider.RegisterChartInfoProvider((IProvideChartInfo)this.RulerHorizontal, "{{X}}Hz", 1);
        }

        /// <summary>
        /// Undoes both registrations made on load, keeping each Loaded and Unloaded pass balanced
        /// for the same two rulers.
        /// </summary>
        private void ChartInfoTooltip_OnUnloaded(object sender, RoutedEventArgs e)
        {
            var provider = (ChartInfoControl)sender;
            provider.UnregisterChartInfoProvider((IProvideChartInfo)this.RulerLeft);
            provider.UnregisterChartInfoProvider((IProvideChartInfo)this.RulerHorizontal);
        }
    } //class
} //ns
