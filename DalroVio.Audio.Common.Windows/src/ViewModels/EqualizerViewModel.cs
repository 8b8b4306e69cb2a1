/*
 * Presents an Equalizer block: gain, delay, delay enable and polarity come from ViewModelManager
 * for the model's sub-models, while Enable exists only for an ActivableEqualizer. The list of
 * other equalizers is built from the model when it is assigned and rebuilt whenever the model
 * reports a Ways change. A change to EnabledFiltersCount is surfaced as a change to
 * IsAtLeastOneFilterActive.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Entities;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class EqualizerViewModel : GenericProcessingBlockViewModel<Equalizer>
    {
        #region Members

        private SimpleObservableCollection<EqualizerWrapper> m_OtherEqualizersCollection = new SimpleObservableCollection<EqualizerWrapper>();

        #endregion

        #region Properties

        public GainViewModel Gain => ViewModelManager.GetViewModel<GainViewModel>(Model.Gain);
        /// <summary>
        /// Set from outside rather than derived from the model; whatever instance is held here is
        /// disposed along with this view model.
        /// </summary>
        public MuteViewModel Mute { get; set; }
        public DelayViewModel Delay => ViewModelManager.GetViewModel<DelayViewModel>(Model.Delay);
        public EnableViewModel DelayEnable => ViewModelManager.GetViewModel<EnableViewModel>(Model.DelayEnable);
        public PolarityViewModel Polarity => ViewModelManager.GetViewModel<PolarityViewModel>(Model.Polarity);

        /// <summary>
        /// Returns null for equalizers that are not ActivableEqualizer, so bindings get no enable
        /// control for them.
        /// </summary>
        public EnableViewModel Enable
        {
            get
            {
                if (Model is ActivableEqualizer x)
                {
                    return ViewModelManager.GetViewModel<EnableViewModel>(x.Enable);
                }

                return null;
            }
        }

        public SimpleObservableCollection<EqualizerWrapper> OtherEqualizersCollection
        {
            get => m_OtherEqualizersCollection;
            protected set
            {
                m_OtherEqualizersCollection = value;
                OnPropertyChanged("OtherEqualizersCollection");
            }
        }

        public bool IsAtLeastOneFilterActive => Model.EnabledFiltersCount > 0;

        #endregion

        #region Methods

        /// <summary>
        /// Does not call the base, so only the two names handled here cause notifications; other
        /// model property changes are not re-raised.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EnabledFiltersCount")
            {
                OnPropertyChanged("IsAtLeastOneFilterActive");
            }
            else if (e.PropertyName == "Ways")
            {
                var eq = Model;
                if (eq != null)
                {
                    OtherEqualizersCollection = eq.GetOthersEq();
                }
            }
        }

        /// <summary>
        /// The collection is filled before the base subscribes to model changes.
        /// </summary>
        protected override void OnModelAssigned()
        {
            var eq = Model;
            if (eq != null)
            {
                OtherEqualizersCollection = eq.GetOthersEq();
            }

            base.OnModelAssigned();
        }

        protected override void DisposeComponents()
        {
            if (Mute != null)
            {
                Mute.Dispose();
            }
            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            base.DisposeReferences();
        }

        #endregion
    }
}
