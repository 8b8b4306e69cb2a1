/*
 * Exported view model for a simple pilot tone block. On model assignment it resolves and keeps
 * view models for Enable, the low and high thresholds and Amplitude. Disposal disposes these four,
 * then the inherited items and model subscription, and finally clears the properties. Subclasses
 * layer their own components onto the same sequence.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.Entities.Components.Base;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class SimplePilotToneBlockViewModel : GenericProcessingBlockViewModel<SimplePilotToneBlock>
    {
        /// <summary>
        /// ViewModel associated to property Model.Enable
        /// </summary>
        public EnableViewModel Enable {
            get;
            private set;
        }

        /// <summary>
        /// ViewModel associated to property Model.LowThr
        /// </summary>
        public ThresholdViewModel LowThreshold {
            get;
            private set;
        }

        /// <summary>
        /// ViewModel associated to property Model.HighThr
        /// </summary>
        public ThresholdViewModel HighThreshold {
            get;
            private set;
        }

        /// <summary>
        /// ViewModel associated to property Model.Amplitude
        /// </summary>
        public StandardComponentViewModel<RemoteComponent<double>, double> Amplitude {
            get;
            private set;
        }

        /// <summary>
        /// Notifies the model has assigned
        /// </summary>
        protected override void OnModelAssigned() {
            // The inherited hook runs first and subscribes to the model's PropertyChanged,
            // removing any earlier handler so it is attached only once.
            base.OnModelAssigned();

            // Model is already typed as SimplePilotToneBlock here, so these fields need no cast,
            // unlike in the subclasses.
            SimplePilotToneBlock model = this.Model;
            this.Enable          = ViewModelManager.GetViewModel<EnableViewModel>(model.Enable);
            this.LowThreshold    = ViewModelManager.GetViewModel<ThresholdViewModel>(model.LowThr);
            this.HighThreshold   = ViewModelManager.GetViewModel<ThresholdViewModel>(model.HighThr);
            this.Amplitude       = ViewModelManager.GetViewModel<StandardComponentViewModel<RemoteComponent<double>, double>>(model.Amplitude);
        }

        /// <inheritdoc />
        protected override void DisposeComponents() {
            // A model must have been assigned, because these four are set only in OnModelAssigned
            // and are not null-checked. Subclasses dispose their own components before calling
            // this.
            this.Enable.Dispose();
            this.LowThreshold.Dispose();
            this.HighThreshold.Dispose();
            this.Amplitude.Dispose();
            base.DisposeComponents();
        }

        /// <inheritdoc />
        protected override void DisposeReferences() {
            // This runs after DisposeComponents in the inherited disposal order and drops the
            // references to the already disposed view models.
            this.Enable            = null;
            this.LowThreshold      = null;
            this.HighThreshold     = null;
            this.Amplitude         = null;
            base.DisposeReferences();
        }
    }
}
