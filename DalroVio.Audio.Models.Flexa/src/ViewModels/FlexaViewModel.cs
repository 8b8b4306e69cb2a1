/*
 * Presents a Flexa entity to the UI. When a model is assigned, it adds an Overview navigation
 * item, builds feature view models from the model's feature collection and copies the busy,
 * initializing and realigning flags. Model feature changes flow through
 * Model_Features_CollectionChanged into Features, and changes to Features flow through
 * Features_CollectionChanged into DisplayedFeatures, which leaves out features marked
 * IDoNotDisplayOnFlexa. Most sub-view-models are fetched from ViewModelManager on each property
 * read rather than stored. It also finds the view model for a given equalizer or impedance wrapper
 * by searching input lines, speaker pre-out EQs and ways.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Armonia.Common.TemplateSelectors;
using Armonia.UI.Views;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Settings;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Windows.Wrappers;
using DalroVio.Audio.Common.Cable;
using DalroVio.Audio.Common.Signal;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Legacy;
using DalroVio.Audio.Models.Flexa.Views;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Commands;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Globalization;
using DalroVio.MVVM;

#endregion

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class FlexaViewModel : EntityViewModelBase, IProvideEqualizerViewModel,
                                  IProvideImpedanceViewModel, IFlexaTabViewModel
    {
        /// <summary>
        /// Backing field for DisplayedFeatures. OnModelAssigned creates it before Features is
        /// filled, because Features_CollectionChanged adds into it.
        /// </summary>
        private ObservableCollection<FeatureViewModel> m_displayedFeatures;

        public DigiViewModel DigiBoard { get; private set; }

        /// <summary>
        /// Each enumeration runs getWays again, so the way view models are looked up again and
        /// their Parent is reassigned every time.
        /// </summary>
        public IEnumerable<WayLimitersViewModel> Ways
        {
            get { return getWays(); }
        }

        public object DisplayImage => DalroVio.Audio.Models.Flexa.Resources.Resources.BRUSH_Scheme;
        
        public string Description => LocalizationManager.GetResource<string>( Localization.TextKeys.Instance.TEXT_Scheme );

        public bool IsInAlarm => false;

        public InputSourceViewModel InputSource
        {
            get { return ViewModelManager.GetViewModel<InputSourceViewModel>(Model.InputSource); }
        }

        public InputProcessingViewModel InputProcessing
        {
            get { return ViewModelManager.GetViewModel<InputProcessingViewModel>(Model.InputProcessing); }
        }

        public PreOutputProcessingViewModel PreOutputProcessing
        {
            get { return ViewModelManager.GetViewModel<PreOutputProcessingViewModel>(Model); }
        }
        
        public MatrixControlViewModel MatrixControl
        {
            get { return ViewModelManager.GetViewModel<MatrixControlViewModel>(Model); }
        }
        
        public InternalRoutingSpeakerPresetsViewModel InternalRouting
        {
            get { return ViewModelManager.GetViewModel<InternalRoutingSpeakerPresetsViewModel>(Model); }
        }
        
        public InternalRoutingActiveSpeakerViewModel InternalRoutingActiveSpeaker
        {
            get { return ViewModelManager.GetViewModel<InternalRoutingActiveSpeakerViewModel>(Model); }
        }

        public SpeakersViewModel Speakers
        {
            get { return ViewModelManager.GetViewModel<SpeakersViewModel>(Model); }
        }

        public SystemInfoViewModel SystemInfo
        {
            get { return ViewModelManager.GetViewModel<SystemInfoViewModel>(Model); }
        }

        public PresetLockingViewModel PresetLocking
        {
            get { return ViewModelManager.GetViewModel<PresetLockingViewModel>(Model); }
        }
 
        /// <summary>
        /// Replaced as a whole only by setFeatures, which also moves the Features_CollectionChanged
        /// subscription onto the new collection.
        /// </summary>
        private ObservableCollection<FeatureViewModel> m_features;
        public ObservableCollection<FeatureViewModel> Features
        {
            get
            {
                return m_features;
            }
            private set
            {
                // Compares references, so assigning the same collection again raises no
                // notification.
                if (value != m_features)
                {
                    m_features = value;
                    NotifyOfPropertyChange("Features");
                }
            }
        }

        public ObservableCollection<FeatureViewModel> DisplayedFeatures
        {
            get
            {
                return m_displayedFeatures;
            }
            set
            {
                if (value != m_displayedFeatures)
                {
                    m_displayedFeatures = value;
                    NotifyOfPropertyChange("DisplayedFeatures");
                }
            }
        }

        bool m_isBusy;

        public bool IsBusy
        {
            get
            {
                return m_isBusy;
            }
            set
            {
                if(m_isBusy != value)
                {
                    m_isBusy = value;
                    NotifyOfPropertyChange(() => IsBusy);
                }
            }
        }

        bool m_IsInitializing;

        public bool IsInitializing
        {
            get
            {
                return m_IsInitializing;
            }
            set
            {
                if (m_IsInitializing != value)
                {
                    m_IsInitializing = value;
                    NotifyOfPropertyChange(() => IsInitializing);
                }
            }
        }

        bool m_IsRealigning;

        public bool IsRealigning
        {
            get { return m_IsRealigning; }
            set
            {
                if (m_IsRealigning != value)
                {
                    m_IsRealigning = value;
                    this.NotifyOfPropertyChange(() => this.IsRealigning);
                }
            }
        }


        public OnBoardManagementViewModel OnBoardManagement { get; private set; }

        /// <summary>
        /// Keeps Features and Items in step with the model's feature list. Old items are handled
        /// before new ones, so a replace event first drops the old view model and then adds the new
        /// one.
        /// </summary>
        void Model_Features_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {

                foreach (Feature feature in e.OldItems.OfType<Feature>())
                {
                    var fvm = Features.FirstOrDefault(f => f.ModelFeature == feature);
                    if (fvm != null)
                    {
                        // Removing from Features raises Features_CollectionChanged, which also
                        // takes the view model out of DisplayedFeatures.
                        Features.Remove(fvm);
                    }
                    var item = Items.OfType<BaseViewModel.Item<BaseFeatureViewModel>>().FirstOrDefault(i => i.Model == feature);
                    if (item != null)
                    {
                        // RemoveItem also unsubscribes the navigation item and disposes it if it
                        // is disposable.
                        this.RemoveItem(item);
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (Feature feature in e.NewItems.OfType<Feature>())
                {

                    // Skips features that already have a view model, so a feature reported twice
                    // gets only one entry.
                    if (Features.FirstOrDefault(f => f.ModelFeature == feature) == null)
                    {
                        this.addFeature(feature);
                    }
                }
            }
            // Raised whether or not anything actually changed.
            NotifyOfPropertyChange(() => Features);
            NotifyOfPropertyChange(() => Items);
        }

        /// <summary>
        /// Copies the entity's flag changes into this view model's own properties. For "Speakers"
        /// it only re-notifies, because the Speakers getter fetches from ViewModelManager on each
        /// read. Other names pass straight to the base.
        /// </summary>
        protected override void OnEntityPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            switch ( e.PropertyName )
            {
                case "IsBusy":
                    this.IsBusy = this.RootEntity.IsBusy;
                    break;
                case "IsInitializing":
                    this.IsInitializing = this.RootEntity.IsInitializing;
                    break;
                case "IsRealigning":
                    this.IsRealigning = this.RootEntity.IsRealigning;
                    break;

                case "Speakers":
                {
                    NotifyOfPropertyChange("Speakers");
                    break;
                }
            }

            base.OnEntityPropertyChanged( sender, e );
        }

        /// <summary>
        /// Mirrors Features into DisplayedFeatures. New entries are appended at the end whatever
        /// their index in Features, and features whose model implements IDoNotDisplayOnFlexa are
        /// never shown.
        /// </summary>
        private void Features_CollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            if ( e.OldItems != null)
            {
                foreach (FeatureViewModel feature in e.OldItems.OfType<FeatureViewModel>())
                {
                    this.DisplayedFeatures.Remove(feature);
                }
            }
            
            if ( e.NewItems != null )
            {
                foreach (FeatureViewModel feature in e.NewItems.OfType<FeatureViewModel>().Where(x => !(x.ModelFeature is IDoNotDisplayOnFlexa)))
                {
                    this.DisplayedFeatures.Add(feature);
                }
            }
        }

        /// <summary>
        /// Only features with a matching data template get a view model, so Features can have fewer
        /// entries than Model.Features.
        /// </summary>
        void addFeature(Feature feature)
        {
            if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
            {
                Features.Add(new FeatureViewModel(feature, feature.Name, feature.Description));
            }
        }
        
        private IEnumerable<WayLimitersViewModel> getWays()
        {
            foreach ( var item in Model.Ways )
            {
                var viewModel = ViewModelManager.GetViewModel<WayLimitersViewModel>(item);

                // Each way's Parent is set to the SpeakersViewModel of the same model.
                viewModel.Parent = ViewModelManager.GetViewModel<SpeakersViewModel>(Model);
                yield return viewModel;
            }
        }

        
        /// <summary>
        /// Unhooks the old collection first so that its later edits no longer reach
        /// DisplayedFeatures. Subscribing before filling lets each addFeature call flow through
        /// Features_CollectionChanged into DisplayedFeatures.
        /// </summary>
        void setFeatures()
        {
            if (Features != null)
            {
                Features.CollectionChanged -= Features_CollectionChanged;
            }

            Features = new ObservableCollection<FeatureViewModel >();
            Features.CollectionChanged += Features_CollectionChanged;

            foreach (var feature in Model.Features)
            {
                addFeature(feature);
            }

            NotifyOfPropertyChange(() => Features);
        }

        /// <summary>
        /// Unsubscribes from the model's features and disposes every feature view model before base
        /// disposal clears the items.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if ( Model != null )
            {
                Model.Features.CollectionChanged -= Model_Features_CollectionChanged;
            }

            if (Features != null)
            {
                Features.CollectionChanged -= Features_CollectionChanged;
                foreach (var feature in Features)
                {
                    feature.Dispose();
                }
            }

            base.DisposeManagedResources();
        }

        protected override void DisposeUiThreadResources()
        {
            if (OnBoardManagement != null)
            {
                // Clears the back-reference set in OnModelAssigned.
                OnBoardManagement.Father = null;
            }
            base.DisposeUiThreadResources();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

			// The null-conditional calls skip the access refresh when no routing view model is
			// returned.
			InternalRouting?.UpdateUserCanAccess();
            InternalRoutingActiveSpeaker?.UpdateUserCanAccess();
            
            // Reads the three flags from the entity again on each activation.
            IsBusy = this.RootEntity.IsBusy;
            IsInitializing = this.RootEntity.IsInitializing;
            IsRealigning = this.RootEntity.IsRealigning;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var model = Model;
            // A null model returns early and leaves all existing state as it is.
            if (model == null)
            {
                return;
            }

            ILocalizationService m_localizationService = IoC.Get<ILocalizationService>();

            DigiBoard = ViewModelManager.GetViewModel<DigiViewModel>(model.Digi);

            AddItem(new BaseViewModel.Item<FlexaViewModel>
                    {
                        Description = m_localizationService.GetResource<string>(Localization.TextKeys.Instance.NavigationOverview),
                        Model = model,
                        Context = "Overview"
                    });
            
            // Has to exist before setFeatures runs, because filling Features writes into this
            // collection.
            DisplayedFeatures = new ObservableCollection<FeatureViewModel>();

            // Removing before adding keeps exactly one subscription if the same model is assigned
            // more than once.
            model.Features.CollectionChanged -= Model_Features_CollectionChanged;
            model.Features.CollectionChanged += Model_Features_CollectionChanged;
            setFeatures();
            
            IsBusy = model.IsBusy;
            IsInitializing = model.IsInitializing;
            IsRealigning = model.IsRealigning;
            
            OnBoardManagement = ViewModelManager.GetViewModel<OnBoardManagementViewModel>(model);

            if (OnBoardManagement != null)
            {
                OnBoardManagement.Father = this;
            }
        }

        
        
        
        public void ActivateFeature(object dataContext)
        {

        }
        
        #region Additional manager logic
        
        /// <summary>
        /// Checks in a fixed order, and the first match wins. Every line's main Equalizer is
        /// checked before any UserEQ, then speaker pre-out EQs, then ways. For a way it returns the
        /// way's first OutputEq navigation item rather than the way itself, which is null if the
        /// way has none.
        /// </summary>
        public virtual object GetEqualizerViewModel( IEqualizer equalizer )
        {
            var eqLine = InputProcessing.InputProcessingLines.FirstOrDefault( x => x.Equalizer.Model == equalizer );
            if ( eqLine != null )
                return eqLine;
            eqLine = InputProcessing.InputProcessingLines.FirstOrDefault( x => x.UserEQ.Model == equalizer );
            if ( eqLine != null )
                return eqLine;
            var preout = Speakers.Speakers.Select( x => x.PreoutEQ).FirstOrDefault( x => x.Equalizer.Model == equalizer);
            if (preout != null)
                return preout;
            
            var way = Ways.FirstOrDefault( x => x.Equalizer.Model == equalizer );
            if ( way != null )
            {
                return way.Items.OfType<BaseViewModel.Item<OutputEqViewModel>>().FirstOrDefault();
            }
            return null;
        }
        
        public virtual object GetImpedanceViewModel( ImpedanceComponentWrapper wrapper )
        {
            // Matches on GlobalIndex and returns the live impedance of the first way with an equal
            // index. If no way matches, it returns null.
            var way = Ways.FirstOrDefault( x => x.GlobalIndex == wrapper.GlobalIndex );

            if ( way != null )
            {
                return way.LiveImpedance;
            }
            return null;
        }

        #endregion Additional manager logic
    }
}
