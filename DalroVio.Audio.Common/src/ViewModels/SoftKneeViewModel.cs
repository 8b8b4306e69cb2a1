/*
 * Wraps a SoftKnee model, building its own view models for the knee's threshold gain and enable
 * parts when the model is assigned. It disposes them when components are disposed. A change to the
 * model's Restricted property is announced as a change to IsSupported.
 */
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class SoftKneeViewModel : BaseViewModel<SoftKnee>
    {
        public GainViewModel Threshold { get; private set; }
        public EnableViewModel Enable { get; private set; }

        protected override void DisposeComponents()
        {
            // The null checks cover a view model whose model was never assigned, so the children
            // were never created.
            if (Threshold != null) Threshold.Dispose();
            if (Enable != null) Enable.Dispose();
            
            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            Threshold = null;
            Enable = null;
            base.DisposeReferences();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            Threshold = new GainViewModel { Model = Model.Threshold };
            Enable = new EnableViewModel { Model = Model.Enable };
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            if (e.PropertyName == "Restricted")
                OnPropertyChanged("IsSupported");
        }
    }
}
