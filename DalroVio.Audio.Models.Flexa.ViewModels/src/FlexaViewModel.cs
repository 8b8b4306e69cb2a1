/*
 * Presents a Flexa model as a navigable view model: it mirrors the model's busy, initializing and
 * realigning flags, and looks up sub-view-models through ViewModelManager, keyed on the model or
 * its parts. OnModelAssigned adds an overview navigation item, subscribes to the model's feature
 * collection and builds Features. From then on, changes to the model's features flow into Features
 * and Items through Model_Features_CollectionChanged. Changes to Features flow on into
 * DisplayedFeatures through Features_CollectionChanged. The provider methods at the end find the
 * view model that owns a given equalizer or impedance component, and disposal detaches both
 * collection handlers.
 */
using Armonia.Common.TemplateSelectors;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Collections;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using TextKeys = DalroVio.Audio.Models.Flexa.Localization.TextKeysFlexa;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class FlexaViewModel : EntityViewModelBase, IProvideEqualizerViewModel, IProvideImpedanceViewModel, IFlexaTabViewModel
    {

        #region  Public Properties

        /// <summary>
        /// The localized text is looked up again on every read, not cached.
        /// </summary>
        public string Description { get { return LocalizationManager.GetResource<string>(TextKeys.TEXT_Scheme); } }

        /// <summary>
        /// Always false here.
        /// </summary>
        public bool IsInAlarm { get { return false; } }

        public DigiViewModel DigiBoard { get; private set; }

        private ObservableCollection<FeatureViewModel> m_displayedFeatures;
        /// <summary>
        /// Holds the subset of Features whose model feature is not IDoNotDisplayOnFlexa. Only
        /// Features_CollectionChanged fills it, item by item, so it stays in step only while that
        /// handler is attached to the current Features.
        /// </summary>
        public ObservableCollection<FeatureViewModel> DisplayedFeatures
        {
            get { return m_displayedFeatures; }
            set
            {
                if (!Equals(value, m_displayedFeatures))
                {
                    m_displayedFeatures = value;
                    NotifyOfPropertyChange("DisplayedFeatures");
                }
            }
        }

        private ObservableCollection<FeatureViewModel> m_features;
        /// <summary>
        /// One FeatureViewModel per model feature that has a details template. setFeatures replaces
        /// the whole collection instead of clearing it.
        /// </summary>
        public ObservableCollection<FeatureViewModel> Features
        {
            get { return m_features; }
            private set
            {
                if (!Equals(value, m_features))
                {
                    m_features = value;
                    NotifyOfPropertyChange("Features");
                }
            }
        }

        /// <summary>
        /// Like the other view model getters below, this is resolved through ViewModelManager on
        /// every read. InputProcessing and InputSource are keyed on child entities, the others on
        /// Model itself.
        /// </summary>
        public InputProcessingViewModel InputProcessing
        {
            get { return ViewModelManager.GetViewModel<InputProcessingViewModel>(Model.InputProcessing); }
        }

        public InputSourceViewModel InputSource
        {
            get { return ViewModelManager.GetViewModel<InputSourceViewModel>(Model.InputSource); }
        }

        public InternalRoutingSpeakerPresetsViewModel InternalRouting
        {
            get { return ViewModelManager.GetViewModel<InternalRoutingSpeakerPresetsViewModel>(Model); }
        }

        public InternalRoutingActiveSpeakerViewModel InternalRoutingActiveSpeaker
        {
            get { return ViewModelManager.GetViewModel<InternalRoutingActiveSpeakerViewModel>(Model); }
        }

        private bool m_isBusy;
        /// <summary>
        /// IsBusy, IsInitializing and IsRealigning are local copies of the model flags, and they
        /// raise a notification only when the value actually changes.
        /// </summary>
        public bool IsBusy
        {
            get { return m_isBusy; }
            set
            {
                if (m_isBusy != value)
                {
                    m_isBusy = value;
                    NotifyOfPropertyChange(() => IsBusy);
                }
            }
        }

        private bool m_IsInitializing;
        public bool IsInitializing
        {
            get { return m_IsInitializing; }
            set
            {
                if (m_IsInitializing != value)
                {
                    m_IsInitializing = value;
                    NotifyOfPropertyChange(() => IsInitializing);
                }
            }
        }

        private bool m_IsRealigning;
        public bool IsRealigning
        {
            get { return m_IsRealigning; }
            set
            {
                if (m_IsRealigning != value)
                {
                    m_IsRealigning = value;
                    NotifyOfPropertyChange(() => IsRealigning);
                }
            }
        }

        public MatrixControlViewModel MatrixControl
        {
            get { return ViewModelManager.GetViewModel<MatrixControlViewModel>(Model); }
        }

        public OnBoardManagementViewModel OnBoardManagement { get; private set; }

        public PreOutputProcessingViewModel PreOutputProcessing
        {
            get { return ViewModelManager.GetViewModel<PreOutputProcessingViewModel>(Model); }
        }

        public PresetLockingViewModel PresetLocking
        {
            get { return ViewModelManager.GetViewModel<PresetLockingViewModel>(Model); }
        }

        public SpeakersViewModel Speakers
        {
            get { return ViewModelManager.GetViewModel<SpeakersViewModel>(Model); }
        }

        public SystemInfoViewModel SystemInfo
        {
            get { return ViewModelManager.GetViewModel<SystemInfoViewModel>(Model); }
        }

        public SystemInfoGeneralViewModel SystemInfoGeneral
        {
            get { return ViewModelManager.GetViewModel<SystemInfoGeneralViewModel>(Model); }
        }

        /// <summary>
        /// Deferred: each enumeration walks Model.Ways again and reassigns each way's Parent.
        /// </summary>
        public IEnumerable<WayLimitersViewModel> Ways
        {
            get { return getWays(); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Keeps DisplayedFeatures in step with Features. A replace arrives with both OldItems and
        /// NewItems set, so it is handled as a remove followed by an add.
        /// </summary>
        private void Features_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var feature in e.OldItems.OfType<FeatureViewModel>())
                {
                    DisplayedFeatures.Remove(feature);
                }
            }

            if (e.NewItems != null)
            {
                // Features flagged IDoNotDisplayOnFlexa stay in Features but are never shown, so
                // DisplayedFeatures can be shorter than Features.
                foreach (var feature in e.NewItems.OfType<FeatureViewModel>().Where(x => !(x.ModelFeature is IDoNotDisplayOnFlexa)))
                {
                    DisplayedFeatures.Add(feature);
                }
            }
        }

        /// <summary>
        /// Removed entities are matched to their view models by reference on ModelFeature. Removing
        /// one from Features also removes it from DisplayedFeatures through
        /// Features_CollectionChanged. Its navigation item is removed as well.
        /// </summary>
        void Model_Features_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var feature in e.OldItems.OfType<Feature>())
                {
                    FeatureViewModel featureToRemove = Features.FirstOrDefault(f => f.ModelFeature == feature);

                    if (featureToRemove != null)
                    {
                        Features.Remove(featureToRemove);
                    }

                    var itemToRemove = Items.OfType<BaseViewModel.Item<DalroVio.Audio.Windows.ViewModels.BaseFeatureViewModel>>().FirstOrDefault(i => i.Model == feature);

                    if (itemToRemove != null)
                        RemoveItem(itemToRemove);
                }
            }

            if (e.NewItems != null)
            {
                foreach (var feature in e.NewItems.OfType<Feature>())
                {
                    FeatureViewModel fvm = Features.FirstOrDefault(f => f.ModelFeature == feature);

                    // Skips features that already have a view model, so a feature that is re-added
                    // or reported twice does not get a duplicate.
                    if (fvm == null)
                        addFeature(feature);
                }
            }

            // Both notifications are raised even when no view model was added or removed.
            NotifyOfPropertyChange(() => Features);
            NotifyOfPropertyChange(() => Items);
        }

        /// <summary>
        /// Translates model property changes into this view model's properties. Speakers is
        /// resolved on each read, so a change to it only needs a notification. The base handler
        /// still runs for every property.
        /// </summary>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Flexa.IsBusy):
                    IsBusy = Model.IsBusy;
                    break;
                case nameof(Flexa.IsInitializing):
                    IsInitializing = Model.IsInitializing;
                    break;
                case nameof(Flexa.IsRealigning):
                    IsRealigning = Model.IsRealigning;
                    break;
                case nameof(Flexa.Speakers):
                    NotifyOfPropertyChange(nameof(Speakers));
                    break;
            }

            base.OnEntityPropertyChanged(sender, e);
        }

        public void StartBlinking()
        {
            // Passes true to the model's identify request.
            this.Model.IdentifyMySelf(true);
        }

        /// <summary>
        /// Features without a data template are skipped silently. A model with 5 features, 2 of
        /// them without templates, yields 3 view models.
        /// </summary>
        private void addFeature(DalroVio.Audio.Entities.Features.Feature feature)
        {
            if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
            {
                FeatureViewModel featureViewModel = new FeatureViewModel(feature, feature.Name, feature.Description);
                Features.Add(featureViewModel);
            }
        }

        /// <summary>
        /// Every yielded way is given the SpeakersViewModel of the same model as its Parent before
        /// the caller sees it.
        /// </summary>
        private IEnumerable<WayLimitersViewModel> getWays()
        {
            foreach (var way in Model.Ways)
            {
                var wayVM = ViewModelManager.GetViewModel<WayLimitersViewModel>(way);
                wayVM.Parent = ViewModelManager.GetViewModel<SpeakersViewModel>(Model);
                yield return wayVM;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Detaches the handler from the old collection, so that collection no longer writes into
        /// DisplayedFeatures. DisplayedFeatures is not cleared here, so the caller must supply a
        /// fresh one first.
        /// </summary>
        private void setFeatures()
        {
            if (Features != null)
                Features.CollectionChanged -= Features_CollectionChanged;

            Features = new ObservableCollection<FeatureViewModel>();
            // Subscribing before the loop routes each initial feature into DisplayedFeatures. If
            // this came after the loop, DisplayedFeatures would start empty.
            Features.CollectionChanged += Features_CollectionChanged;

            foreach (var feature in Model.Features)
            {
                addFeature(feature);
            }

            NotifyOfPropertyChange(() => Features);
        }
        #endregion

        #region BaseViewModel

        /// <summary>
        /// Detaches from the model before disposing the feature view models, so model events
        /// arriving during disposal no longer reach Features.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (Model != null)
                Model.Features.CollectionChanged -= Model_Features_CollectionChanged;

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
            // Drops the back-reference that OnModelAssigned set.
            if (OnBoardManagement != null)
                OnBoardManagement.Father = null;

            base.DisposeUiThreadResources();
        }

        /// <summary>
        /// Refreshes the access checks of both routing view models and re-reads the three flags
        /// from the model on every activation.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            this.InternalRouting?.UpdateUserCanAccess();
            this.InternalRoutingActiveSpeaker?.UpdateUserCanAccess();

            IsBusy = Model.IsBusy;
            IsInitializing = Model.IsInitializing;
            IsRealigning = Model.IsRealigning;
        }

        /// <summary>
        /// The order matters: DisplayedFeatures must exist before setFeatures, and the model
        /// subscription must be in place before Features is built.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            Flexa model = Model;
            // With no model, no items, features or handlers are set up.
            if (model == null)
                return;

            ILocalizationService ls = Caliburn.Micro.IoC.Get<ILocalizationService>();
            this.DigiBoard = ViewModelManager.GetViewModel<DigiViewModel>(model.Digi);

            AddItem(new BaseViewModel.Item<FlexaViewModel>() { Description = ls.GetResource<string>(DalroVio.Audio.Models.Flexa.Localization.TextKeysFlexa.NavigationOverview), Model = model, Context = "Overview" });
            // Must be created before setFeatures, because Features_CollectionChanged adds to it
            // directly and would fail on null.
            DisplayedFeatures = new ObservableCollection<FeatureViewModel>();
            // Removing before adding keeps the handler attached exactly once if a model is
            // assigned more than once.
            model.Features.CollectionChanged -= Model_Features_CollectionChanged;
            model.Features.CollectionChanged += Model_Features_CollectionChanged;
            setFeatures();
            IsBusy = model.IsBusy;
            IsInitializing = model.IsInitializing;
            IsRealigning = model.IsRealigning;

            // The back-reference lets the on-board management view model reach this view model
            // until DisposeUiThreadResources clears it.
            OnBoardManagement = ViewModelManager.GetViewModel<OnBoardManagementViewModel>(model);
            if (OnBoardManagement != null)
                OnBoardManagement.Father = this;
        }
        #endregion

        #region IProvideEqualizerViewModel
        /// <summary>
        /// Does nothing.
        /// </summary>
        public void ActivateFeature(object dataContext)
        {
        }

        /// <summary>
        /// Tries the sources in a fixed order, and the first match wins: input line Equalizer,
        /// input line UserEQ, each speaker's PreoutEQ, then the ways. For a way it returns the
        /// way's first OutputEqViewModel item, not the way itself, and that is null if the way has
        /// no such item. It returns null when nothing matches.
        /// </summary>
        public virtual object GetEqualizerViewModel(IEqualizer equalizer)
        {
            var candidate = this.InputProcessing.InputProcessingLines.FirstOrDefault(x => x.Equalizer?.Model == equalizer);

            if (candidate != null)
                return candidate;

            candidate = this.InputProcessing.InputProcessingLines.FirstOrDefault(x => x.UserEQ?.Model == equalizer);

            if (candidate != null)
                return candidate;

            var candidateForPreoutEq = this.Speakers.Speakers.Select(x => x.PreoutEQ).FirstOrDefault(x => x.Equalizer?.Model == equalizer);

            if (candidateForPreoutEq != null)
                return candidateForPreoutEq;

            var candidateForWays = this.Ways.FirstOrDefault(x => x.Equalizer?.Model == equalizer);

            if (candidateForWays != null)
                return candidateForWays.Items.OfType<BaseViewModel.Item<OutputEqViewModel>>().FirstOrDefault();

            return null;
        }

        /// <summary>
        /// Ways are matched by GlobalIndex, not by reference. The result is the matching way's
        /// LiveImpedance, or null if no way has that index.
        /// </summary>
        public virtual object GetImpedanceViewModel(ImpedanceComponentWrapper wrapper)
        {
            var candidate = Ways.FirstOrDefault(x => x.GlobalIndex == wrapper.GlobalIndex);

            if (candidate != null)
                return candidate.LiveImpedance;

            return null;
        }

        #endregion

    }
}
