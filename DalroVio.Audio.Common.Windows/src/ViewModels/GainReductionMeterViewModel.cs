using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class GainReductionMeterViewModel : StandardComponentViewModel<Meter, double>
    {
        #region Properties

        /// <summary>
        /// The orientation of the meter bar.
        /// </summary>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// The rate at which the progress bar indication will decay after rising.
        /// </summary>
        public double DecayRate { get; set; }

        /// <summary>
        /// The amount of delay before the progressbar indication will begin decaying after it has risen.
        /// For dynamic meter scale, this value defines the delay before auto clear mechanism is used.
        /// </summary>
        public double DelayBeforeDecay { get; set; }

        /// <summary>
        /// The rate at which the progress bar indication will rise.
        /// </summary>
        public double GrowthRate { get; set; }

        /// <summary>
        /// Whether to display the gain reduction bar major ticks or not (because we want 0.0 to -60.0+ dB)
        /// </summary>
        public Visibility RulerVisibility { get; set; }

        /// <summary>
        /// The amount of ticks to display for each 10dB
        /// </summary>
        public double TickFrequency { get; set; }

        /// <summary>
        /// The size proportion of the minor ticks
        /// </summary>
        public double TicksSizeRatio { get; set; }

        /// <summary>
        /// The tick pass of major ticks.
        /// </summary>
        public double MajorTicksPass { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Tooltip
        /// </summary>
        public string ToolTip
        {
            get
            {
                // Example: ControlText "GR", RemoteState -6 and unit "dB" produce "GR: -6dB"; no
                // space is inserted before the unit.
                var text = Model.ControlText + ": " + Model.RemoteState;
                if (Model.StateDetails is IMeasurableStateDetails stateMeasurable)
                {
                    text += stateMeasurable.UnitMeasure;
                }

                return text;
            }
        }

        public IStateDetails<double> StateDetails { get; private set; }

        #endregion

        #region Constructor

        public GainReductionMeterViewModel()
        {
            // Defaults give a vertical bar, rate 1.0 for rise and decay, no delay before decay,
            // hidden ruler, minor ticks at half size and a major tick every 10.
            Orientation = Orientation.Vertical;
            DecayRate = 1.0;
            DelayBeforeDecay = 0;
            GrowthRate = 1.0;
            RulerVisibility = Visibility.Hidden;
            TickFrequency = 1.0;
            TicksSizeRatio = 0.5;
            MajorTicksPass = 10;
        }

        #endregion //Constructor

        #region Methods

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Description and StateDetails are copied once on assignment and do not follow later
            // model changes.
            Description = Model.ControlText;
            StateDetails = Model.StateDetails;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base forwards every model property; ToolTip is computed and must be raised
            // separately when RemoteState changes.
            base.OnModelPropertyChanged(sender, e);

            if (e.PropertyName == nameof(Meter.RemoteState))
            {
                OnPropertyChanged(nameof(ToolTip));
            }
        }

        #endregion //Methods
    }
}
