using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using System.Windows;
using System.Windows.Input;

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    /// <summary>
    /// Interaction logic for FreqShapeEqualizerControl.xaml
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Controls.BaseEqualizerControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class FreqShapeEqualizerControl : BaseEqualizerControl
    {
        #region Fields
        /// <summary>
        /// This single shared empty collection is the property default and the fallback when no
        /// equalizer is bound, so bindings never receive null.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<AdauBasedFreqShapeEqualizerFilter> m_EditableEmptyCollection = new SimpleObservableCollection<AdauBasedFreqShapeEqualizerFilter>().AsReadOnlyObservable();

        //Static, immutable either.
        private static readonly DependencyPropertyKey EditableCollectionKey = DependencyProperty.RegisterReadOnly("EditableCollection", typeof(SimpleReadOnlyObservableCollection<AdauBasedFreqShapeEqualizerFilter>),
            typeof(FreqShapeEqualizerControl), new UIPropertyMetadata(m_EditableEmptyCollection));

        //Static, immutable either.
        /// <summary>
        /// The DependencyProperty backing the EditableCollectionProperty
        /// </summary>
        public static readonly DependencyProperty EditableCollectionProperty = EditableCollectionKey.DependencyProperty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the editable collection as a simple read only, usefull to bind in item controls.
        /// </summary>
        /// <value>The editable collection.</value>
        public SimpleReadOnlyObservableCollection<AdauBasedFreqShapeEqualizerFilter> EditableCollection
        {
            get { return (SimpleReadOnlyObservableCollection<AdauBasedFreqShapeEqualizerFilter>)GetValue(EditableCollectionProperty); }
            protected set { SetValue(EditableCollectionKey, value); }
        }

        /// <summary>
        /// Set When overridden in <see cref="T:DalroVio.Audio.Controls.BaseEqualizerControl" />, gets a value indicating whether [mouse edit enabled].
        /// </summary>
        /// <value><c>true</c> if [mouse edit enabled]; otherwise, <c>false</c>.</value>
        protected override bool SupportEqInteraction => false;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FreqShapeEqualizerControl"/> class.
        /// </summary>
        public FreqShapeEqualizerControl()
        {
            // InitializeComponent must run first. The named rulers and ChartInfoTooltip used below
            // are created by it.
            this.InitializeComponent();

            // Collections are rebuilt whenever the DataContext changes, and are not tracked
            // afterwards.
            this.DataContextChanged += this.OnDataContextChanged;

            this.ChartInfoTooltip.RegisterChartInfoProvider(this.rulerOctavesScale, "Freq.: {{X}}Hz", 0);
            this.ChartInfoTooltip.RegisterChartInfoProvider(this.rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
            this.ChartInfoTooltip.RegisterChartInfoProvider(this.rulerPhaseScale, "Phase: {{Y}}°", 0);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when [data context changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any DataContext that is not an AdauBasedFreqShapeEqualizer, including null, resets
            // the view to empty collections.
            if (e.NewValue is AdauBasedFreqShapeEqualizer freqShapeEqualizer)
            {
                AdauBasedChannel currentChannel = freqShapeEqualizer.Limiter.Channel;

                SimpleObservableCollection<AdauBasedFreqShapeEqualizerFilter> editableCollection = new();
                SimpleObservableCollection<EqualizerWrapper> otherCollection = new();

                // Every channel on the device except the current one is plotted through its output
                // equalizer as a reference. Channels in other modules are included.
                foreach (AdauBasedModule module in currentChannel.Module.Device.Modules)
                {
                    foreach (AdauBasedChannel channel in module.Channels)
                    {
                        if (channel != currentChannel)
                        {
                            otherCollection.Add(new EqualizerWrapper(channel.OutputEqualizer, false, false, true));
                        }
                    }
                }

                // The editable filters come from the owning channel's RMSLimiter frequency shaping
                // layer, not from the bound object. A filter of another type throws
                // InvalidCastException here.
                foreach (var filter in currentChannel.RMSLimiter.FrequencyShaping.Layer.Filters)
                {
                    var freqShapeFilter = (AdauBasedFreqShapeEqualizerFilter)filter;
                    editableCollection.Add(freqShapeFilter);
                }

                // Both collections are filled before assignment, so each binding sees one complete
                // replacement rather than item-by-item additions.
                this.EditableCollection = editableCollection.AsReadOnlyObservable();
                this.OtherEqualizersCollection = otherCollection.AsReadOnlyObservable();
                // The features tab is hidden when the frequency shaping has no features.
                this.tabControlFeatures.Visibility = (currentChannel.RMSLimiter.FrequencyShaping.Features.Count == 0) ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                this.EditableCollection = m_EditableEmptyCollection;
                this.OtherEqualizersCollection = BaseEqualizerControl.EqualizersEmptyCollection;
                this.tabControlFeatures.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Called when [ruler bar clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
        {
            // Any ruler click opens the range dialog on the current magnitude and phase bounds.
            // The numeric arguments are passed as they stand.
            var viewModel = new RangeSettingsViewModel(this.MagnitudeBounds, this.PhaseBounds, 8, 6, 9, true);
            IoC.Get<MVVM.Windows.Interfaces.IWindowManagerEx>().ShowViewFromViewModel(this, viewModel, null, null, true);
        }
        #endregion
    }
}
