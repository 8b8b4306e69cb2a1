/*
 * Hosts the chart and filter list of a pre-output equalizer. When the data context changes, it
 * copies the equalizer layer's filters into a read-only observable collection and publishes it
 * through a read-only dependency property. Any other data context resets the property to a shared
 * empty collection. The base class's check for setting last points is narrowed to the selected
 * tab, and clicking a ruler bar opens a range settings view.
 */
using DalroVio;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Caliburn.Micro;
using Layer = DalroVio.Audio.Models.Equalizers.Layer;

namespace DalroVio.Audio.Models.DSP4.UI;

/// <summary>
/// Interaction logic for PreOutputEqualizerControl.xaml
/// </summary>
public partial class PreOutputEqualizerControl : BaseEqualizerControl, IComponentConnector
{
    /// <summary>
    /// Shared empty collection that serves as the property default and as the fallback, so bindings
    /// never receive null.
    /// </summary>
    private static readonly SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter> m_EditableEmptyCollection =
        new SimpleObservableCollection<DSP4PreOutputEqualizerFilter>().AsReadOnlyObservable();

    /// <summary>
    /// A read-only registration means outside code cannot set the value; only this class and
    /// subclasses can, through the protected setter.
    /// </summary>
    private static readonly DependencyPropertyKey EditableCollectionKey = DependencyProperty.RegisterReadOnly("EditableCollection",
        typeof(SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter>), typeof(PreOutputEqualizerControl),
        new UIPropertyMetadata(m_EditableEmptyCollection));

    public static readonly DependencyProperty EditableCollectionProperty = EditableCollectionKey.DependencyProperty;

    public SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter> EditableCollection
    {
        get => (SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter>)GetValue(EditableCollectionProperty);
        protected set => SetValue(EditableCollectionKey, value);
    }

    public PreOutputEqualizerControl()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
        ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz", 0);
        ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
        ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°", 0);
    }

    protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
    {
        var res = base.CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents);
        var parent = VisualTreeHelper.FindParent<TabControl>(this);
        if (ReferenceEquals(parent, null))
            return res;
        // Inside a TabControl, the result stays true only while this control is the selected tab's
        // content.
        res &= ReferenceEquals(parent.SelectedContent, this);
        // If needLoadEvents is false, this always returns true. For example, with needLoadEvents
        // true, a base result of true and another tab selected, it returns false.
        return !needLoadEvents | res;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is DSP4PreOutputEqualizer newValue)
        {
            var list = new SimpleObservableCollection<DSP4PreOutputEqualizerFilter>();
            // Stays empty for this equalizer, so the other-equalizers view shows nothing.
            var otherEqualizersCollection = new SimpleObservableCollection<EqualizerWrapper>();
            foreach (var item in newValue.Layer.Filters)
            {
                // Throws InvalidCastException if the layer holds any other filter type.
                var dsp4PreOutputEqualizerFilter = (DSP4PreOutputEqualizerFilter)item;
                list.Add(dsp4PreOutputEqualizerFilter);
            }

            EditableCollection = list.AsReadOnlyObservable();
            OtherEqualizersCollection = otherEqualizersCollection.AsReadOnlyObservable();
        }
        else
        {
            EditableCollection = m_EditableEmptyCollection;
            OtherEqualizersCollection = EqualizersEmptyCollection;
        }
    }

    private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
    {
        // Passes the current magnitude and phase bounds, and the view is shown through the window
        // manager resolved from the IoC container.
        IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new RangeSettingsViewModel(MagnitudeBounds, PhaseBounds, 8, 6, 9, true));
    }
}
