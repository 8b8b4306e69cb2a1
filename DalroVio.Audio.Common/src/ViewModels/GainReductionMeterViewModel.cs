/*
 * Presents a Meter component with a double value as a gain-reduction meter, adding display
 * settings and a tooltip. Description and StateDetails are copied from the model when it is
 * assigned. The tooltip is announced again whenever the model's RemoteState changes.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class GainReductionMeterViewModel : StandardComponentViewModel<Meter, Double>
    {
		#region Public Properties

		public Orientation Orientation { get; set; }

		public Double DecayRate { get; set; }

		public Double DelayBeforeDecay { get; set; }

		public Double GrowthRate { get; set; }

		public Visibility RulerVisibility { get; set; }

		public double TickFrequency { get; set; }

		public double TicksSizeRatio { get; set; }

		public double MajorTicksPass { get; set; }
		
		public String Description { get; set; }

        /// <summary>
        /// Built anew on each read: ControlText "GR" with RemoteState 3 gives "GR: 3". When the
        /// state details are measurable, the unit is appended directly after the number with no
        /// space.
        /// </summary>
        public String ToolTip
        {
            get
            {
                String tip = String.Format("{0}: {1}", Model.ControlText, Model.RemoteState);

                IMeasurableStateDetails measurable = Model.StateDetails as IMeasurableStateDetails;
                
                if (measurable != null)
                    tip += measurable.UnitMeasure;

                return tip;
            }
        }

        public IStateDetails<Double> StateDetails
        {
            get;
            private set;
        }

		#endregion

		#region Ctor

		/// <summary>
		/// The defaults are a vertical meter with a hidden ruler, decay and growth rates of 1 and
		/// no delay before decay. These setters raise no change notification, so values must be set
		/// before binding to take effect.
		/// </summary>
		public GainReductionMeterViewModel()
        {
            Orientation = Orientation.Vertical;
			DecayRate = 1.0;
            DelayBeforeDecay = 0;
            GrowthRate = 1;
            RulerVisibility = Visibility.Hidden;
			TickFrequency = 1;
			TicksSizeRatio = 0.5;
			MajorTicksPass = 10;
		}

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            Description = Model.ControlText;

            StateDetails = Model.StateDetails;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            // check if the changed property is RemoteState
            if (e.PropertyName == "RemoteState")
                OnPropertyChanged("ToolTip");
        }
		#endregion
    }
}
