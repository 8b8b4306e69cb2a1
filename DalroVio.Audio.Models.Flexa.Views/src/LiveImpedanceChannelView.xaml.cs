/*
 * Code-behind for a channel view that wires three chart rulers into one shared tooltip and sets
 * value coercers on two count inputs. A button click reads the view model's channel and the input
 * values, then sends them as one "TestWay" command to the Flexa root entity.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using ViewModels;
    using Audio.Common.Windows.ViewModels;
    using Audio.Models.Flexa.Blocks;
    using Audio.Common.Flexa.Commands;

    using Controls;
    using Generic;

    /// <summary>
    ///     Interaction logic for LiveImpedanceChannelView.xaml
    /// </summary>
    public partial class LiveImpedanceChannelView
    {
        #region Constructors

        public LiveImpedanceChannelView()
        {
            this.InitializeComponent();

            // Each ruler is registered with its own label template, whose X or Y placeholder the
            // tooltip fills; the magnitude ruler alone passes 1 as the third argument.
            this.ChartInfoTooltip.RegisterChartInfoProvider(this.freqRuler, "Freq.: {{X}}Hz", 0);
            this.ChartInfoTooltip.RegisterChartInfoProvider(this.magRuler, "Mag.: {{Y}}Ω", 1);
            this.ChartInfoTooltip.RegisterChartInfoProvider(this.phaseRuler, "Phase: {{Y}}°", 0);

            // Both count inputs get a coercer built from the powers of two from 1 to 128.
            this.NeNumFreq.CustomCoercer = new EnumerableValueCoercer<double>(1, 2, 4, 8, 16, 32, 64, 128);
            this.NeNumFreqPerPart.CustomCoercer = new EnumerableValueCoercer<double>(1, 2, 4, 8, 16, 32, 64, 128);
        }

        #endregion
        #region Methods

        private void LoadTestStart_OnClick(object sender, RoutedEventArgs e)
        {
            // The click does nothing if the context is not this view model or its root entity is
            // not a Flexa.
            var liveImpedanceBlockViewModel = this.DataContext as LiveImpedanceChannelViewModel;
            if (liveImpedanceBlockViewModel == null)
            {
                return;
            }

            var flexa = liveImpedanceBlockViewModel.RootEntity as Models.Flexa.Flexa;
            if (flexa == null)
            {
                return;
            }

            // The two count inputs are cast to uint, while the min, max and gain values are passed
            // unchanged, after the channel.
            flexa.InvokeCommand(new FlexaAnyCommand(
                "TestWay",
                (uint)liveImpedanceBlockViewModel.Channel,
                (uint)this.NeNumFreq.Value,
                (uint)this.NeNumFreqPerPart.Value,
                this.NeMinFreq.Value,
                this.NeMaxFreq.Value,
                this.NeGain.Value));
        }

        #endregion
    }
}
