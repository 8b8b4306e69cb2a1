/*
 * Extends the simple pilot tone view model with a Frequency view model, available only when the
 * assigned model is a PilotToneBlock. It is resolved once on assignment, disposed during disposal,
 * and then cleared.
 */
using System;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels {
    [Export]
    public class PilotToneBlockViewModel : SimplePilotToneBlockViewModel
    {
        /// <summary>
        /// ViewModel associated to property Model.Frequency
        /// </summary>
        public FrequencyViewModel Frequency {
            get;
            private set;
        }

        /// <summary>
        /// Notifies the model has assigned
        /// </summary>
        protected override void OnModelAssigned() {
            base.OnModelAssigned();

            // The base call has already subscribed to the model and built Enable, the thresholds
            // and Amplitude. The model also stays assigned, so a wrong type throws after that work
            // and leaves Frequency null.
            if (!(this.Model is PilotToneBlock)) {
                throw new Exception( "Type must be PilotToneBlock" );
            }
            this.Frequency = ViewModelManager.GetViewModel<FrequencyViewModel>(((PilotToneBlock)this.Model).Frequency);
        }

        /// <inheritdoc />
        protected override void DisposeComponents() {
            // Frequency is null if no model was assigned or the type check threw.
            if (this.Frequency != null) {
                this.Frequency.Dispose();
            }
            base.DisposeComponents();
        }

        /// <inheritdoc />
        protected override void DisposeReferences() {
            this.Frequency = null;
            base.DisposeReferences();
        }
    }
}
