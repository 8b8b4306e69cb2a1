/*
 * Adjusts the high-pass filter frequency of the selected items as a relative value while the
 * workspace is in the auto-setup config state. UpdateSelection detaches handlers from the previous
 * items, copies the coercer and changer of the first selected HPF provider, and wraps each
 * provider's frequency. It also subscribes to each frequency's changes. When the owning AutoSetup
 * makes this view model its ActualViewModel, speaker ways with a locked equalizer are deselected.
 * Frequency changes are ignored while auto setup is running.
 */
using Armonia.UI;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Events.Interfaces;
using DalroVio.Generic;
using DalroVio.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub
{
    public class HPFSettings : RelativeDoubleViewModel
    {
        private IValueChanger<double> m_changer;
        public IValueChanger<double> Changer
        {
            get { return m_changer; }
            set
            {
                // Returning on the same instance keeps a reassignment from raising a change
                // notification.
                if (m_changer == value)
                    return;
                m_changer = value;
                NotifyOfPropertyChange("Changer");
            }
        }

        private IValueCoercer<double> m_coercer;
        public IValueCoercer<double> Coercer
        {
            get { return m_coercer; }
            set
            {
                if (m_coercer == value)
                    return;
                m_coercer = value;
                NotifyOfPropertyChange("Coercer");
            }
        }

        public AutoSetup Father { get; private set; }
        public HPFSettings(BaseWorkspaceState parent, AutoSetup father) : base(parent)
        {
            
            Father = father;
            // This handler stays attached to the father until Dispose removes it.
            Father.PropertyChanged += Father_PropertyChanged;
        }

        private void Father_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(Father.ActualViewModel))
            {
                // Only ways whose member provides an HPF with a locked equalizer are deselected;
                // ways whose member isn't an IProvideHPF stay selected.
                if (Father.ActualViewModel == this)
                {
                    Parent.DeselectRange(Parent.SelectedItems.OfType<ISpeakerWay>().Where(s => 
                    {
                        IProvideHPF provider = s.Member as IProvideHPF;
                        return provider != null && provider.IsEqualizerLocked;
                    }));
                }
            }
        }

        protected override void ProvideValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While auto setup runs, frequency notifications stop here and never reach the base
            // handler.
            if(Father.IsAutoSetupRunning)
            {
                return;
            }
            base.ProvideValue_PropertyChanged(sender, e);
        }

        protected override double GetRelativeMax()
        {
            // The range is symmetric, -10 to 10, and the tolerance is 1.
            return 10;
        }

        protected override double GetRelativeMin()
        {
            return -10;
        }

        protected override double GetTollerance()
        {
            return 1;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            // Any other state, including a null state, is reported as unsupported.
            if (state is ConfigAutoSetup)
                return true;
            return false;
        }

        protected override List<RelativeDoubleComponentWrapper> UpdateSelection(IList oldItems)
        {
           // Only old items that are IProvideHPF had handlers attached, so any other items are
           // skipped.
           if (oldItems != null)
                foreach (IProvideHPF item in oldItems.OfType<IProvideHPF>())
                    item.HighPassFilter.Frequency.PropertyChanged -= ProvideValue_PropertyChanged;

            var res = new List<RelativeDoubleComponentWrapper>();
            var items = Parent.SelectedItems.OfType<IProvideHPF>().ToList();
            var first = items.FirstOrDefault();
            // With an empty selection, Coercer and Changer keep their previous values; otherwise
            // the first item's StateDetails must be a NumericalChangeableStateDetails for the
            // cast.
            if(first != null)
            {
                Coercer = first.HighPassFilter.Frequency.StateDetails.Coercer;
                Changer = ((NumericalChangeableStateDetails)first.HighPassFilter.Frequency.StateDetails).Changer;
            }
            foreach (IProvideHPF item in items)
            {
                // Removing before adding keeps one subscription per item, even when an item stays
                // selected across two updates.
                item.HighPassFilter.Frequency.PropertyChanged -= ProvideValue_PropertyChanged;
                item.HighPassFilter.Frequency.PropertyChanged += ProvideValue_PropertyChanged;
                res.Add(new RelativeDoubleComponentWrapper(item.HighPassFilter.Frequency));
            }

            return res;
        }

        
        protected override void Dispose(bool disposing)
        {
            // Detaches from the father before base disposal.
            Father.PropertyChanged -= Father_PropertyChanged;
            base.Dispose(disposing);
        }
    }
}
