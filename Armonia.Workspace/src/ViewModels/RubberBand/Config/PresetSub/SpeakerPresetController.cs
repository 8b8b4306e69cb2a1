/*
 * Builds the speaker preset panel state for the selected items and pushes a chosen preset and its
 * manufacturer EQ curves back onto them. LoadDetails compares the selection's manufacturer, ways
 * count, model, brand, family and application, finds matching configurations in a copy of the
 * speaker preset library, and feeds the three category controllers. OnApplicationChanged narrows
 * those controllers to one application's configuration. Apply loads that configuration and the
 * selected curves onto each item. m_selectedSpeakers and m_shouldApply carry state from
 * LoadDetails to the other two, and Apply runs LoadDetails again after loading a preset.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Status;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.SpeakerPreset;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IProvideSpeakerPresetLibrary = DalroVio.MVVM.Interfaces.IProvideStatusLibrary;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using SpeakerV2Common = DalroVio.SpeakerPreset.SpeakerV2Common;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub
{
    public class SpeakerPresetController : BasePresetController<ISupportSpeakerPresetLoad>
    {
        #region Fields

        /// <summary>
        /// Configurations offered as applications, gathered by LoadDetails from the library and
        /// from the speakers' own presets; OnApplicationChanged and Apply look them up by
        /// application name and take the first match.
        /// </summary>
        private readonly List<SpeakerConfiguration> m_selectedSpeakers;
        private string m_brand;
        private string m_family;
        private bool m_isWaysCountMismatch;
        private string m_model;
        private int m_presetType;
        /// <summary>
        /// Becomes true only near the end of a LoadDetails run that found no global mismatch; Apply
        /// returns at once while it is false.
        /// </summary>
        private bool m_shouldApply;
        private bool m_showMeqBadge;
        private string m_wayDescription;
        /// <summary>
        /// Holds -1 until LoadDetails reads the first speaker, then that speaker's ways count,
        /// which the others are compared against.
        /// </summary>
        private int m_waysCount;

        #endregion

        #region Properties

        public string Brand
        {
            get { return m_brand; }
            private set
            {
                if (m_brand == value) { return; }

                m_brand = value;
                OnPropertyChanged(nameof(Brand));
            }
        }

        /// <summary>
        /// Each category controller gets its type value as its Index, which selects both the curve
        /// slot on a speaker and the matching category inside a configuration.
        /// </summary>
        public ManufacturerCategoryController CategoryA { get; }
        public ManufacturerCategoryController CategoryB { get; }
        public ManufacturerCategoryController CategoryC { get; }

        public string Family
        {
            get { return m_family; }
            private set
            {
                if (m_family == value) { return; }

                m_family = value;
                OnPropertyChanged(nameof(Family));
            }
        }

        public bool IsWaysCountMismatch
        {
            get { return m_isWaysCountMismatch; }
            private set
            {
                if (m_isWaysCountMismatch == value) { return; }

                m_isWaysCountMismatch = value;
                OnPropertyChanged(nameof(IsWaysCountMismatch));
            }
        }

        public string Model
        {
            get { return m_model; }
            private set
            {
                if (m_model == value) { return; }

                m_model = value;
                OnPropertyChanged(nameof(Model));
            }
        }

        public int PresetType
        {
            get { return m_presetType; }
            private set
            {
                if (m_presetType == value) { return; }

                m_presetType = value;
                OnPropertyChanged(nameof(PresetType));
            }
        }

        public bool ShowMeqBadge
        {
            get { return m_showMeqBadge; }
            private set
            {
                if (m_showMeqBadge == value) { return; }

                m_showMeqBadge = value;
                OnPropertyChanged(nameof(ShowMeqBadge));
            }
        }

        public string WayDescription
        {
            get { return m_wayDescription; }
            private set
            {
                if (m_wayDescription == value) { return; }

                m_wayDescription = value;
                OnPropertyChanged(nameof(WayDescription));
            }
        }

        public int WaysCount
        {
            get { return m_waysCount; }
            private set
            {
                if (m_waysCount == value) { return; }

                m_waysCount = value;
                OnPropertyChanged(nameof(WaysCount));
            }
        }

        #endregion

        #region Construction

        public SpeakerPresetController(Preset parent)
            : base(parent)
        {
            m_selectedSpeakers = new List<SpeakerConfiguration>();

            CategoryA = new ManufacturerCategoryController(this, (int)ManufacturerEqCategoryType.A);
            CategoryB = new ManufacturerCategoryController(this, (int)ManufacturerEqCategoryType.B);
            CategoryC = new ManufacturerCategoryController(this, (int)ManufacturerEqCategoryType.C);
        }

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// Blocks applying while the selection disagrees on model, brand, family, manufacturer or
        /// ways count, or while any category controller reports Working.
        /// </summary>
        private bool canApply() => !IsGlobalMismatch && !(CategoryA.Working || CategoryB.Working || CategoryC.Working);

        /// <summary>
        /// Only reorders arguments: the speaker takes the slot index first.
        /// </summary>
        private void loadCategoryCurveFile(ISupportSpeakerPresetLoad speaker, ManufacturerEqCurveFile curveFile, int index)
            => speaker.LoadCategoryCurveFile(index, curveFile);

        #endregion

        /// <summary>
        /// Clears every displayed value, then rebuilds it from the current selection; a selection
        /// that is null or empty leaves the cleared state and m_shouldApply false.
        /// </summary>
        protected override void LoadDetails()
        {
            // Reset
            m_shouldApply = false;
            Model = null;
            Brand = null;
            PresetDescription = null;
            WayDescription = null;
            Family = null;
            Application = null;
            WaysCount = -1;
            CategoryA.Clear();
            CategoryB.Clear();
            CategoryC.Clear();
            IsWaysCountMismatch = false;
            IsApplicationMismatch = false;
            IsGlobalMismatch = false;
            AvailableApplications.Clear();
            m_selectedSpeakers.Clear();
            ShowMeqBadge = false;

            if (m_selectedItems == null || m_selectedItems.Count == 0) { return; }

            string activeApplication = null;
            string manufId = null;
            bool isGeneralMismatch = false;
            bool isApplicationMismatch = false;
            bool isWaysCountMismatch = false;
            bool isManufacturerMismatch = false;

            var presetAActiveCurves = new List<string>();
            var presetBActiveCurves = new List<string>();
            var presetCActiveCurves = new List<string>();
            var speakerApplications = new List<string>();

            // The first speaker sets each reference value and later speakers only raise flags, so
            // with models "X", "X", "Y" the third sets the general mismatch flag.
            foreach(var speaker in m_selectedItems.WhereOfType<ISupportSpeakerPresetLoad, ISpeaker>())
            {
                string curManufId = speaker.SpeakerPresetManufacturerId;

                if (manufId == null) { manufId = curManufId; }
                else if (manufId != curManufId) { isManufacturerMismatch = true; }

                int curWaysCount = speaker.SpeakerPresetWaysCount;

                if (WaysCount == -1) { WaysCount = curWaysCount; }
                else if (WaysCount != curWaysCount) { isWaysCountMismatch = true; }

                var curModel = speaker.SpeakerPresetModel;

                // A null value counts as not yet set, so a null never raises a mismatch and the
                // next non-null value becomes the reference.
                if (Model == null) { Model = curModel; }
                else if (curModel != Model) { isGeneralMismatch = true; }

                var curBrand = speaker.SpeakerPresetBrand;

                if (Brand == null) { Brand = curBrand; }
                else if (curBrand != Brand) { isGeneralMismatch = true; }

                var curFamily = speaker.SpeakerPresetFamily;

                if (Family == null) { Family = curFamily; }
                else if (curFamily != Family) { isGeneralMismatch = true; }

                var curActiveApplication = speaker.SpeakerPresetApplication;
                // Every distinct application seen is kept, even when the speakers disagree, so all
                // of them can be offered later.
                speakerApplications.AddIfNotExist(curActiveApplication);

                if (activeApplication == null) { activeApplication = curActiveApplication; }
                else if (curActiveApplication != activeApplication) { isApplicationMismatch = true; }

                presetAActiveCurves.Add(speaker.SpeakerPresetCategoryAActiveCurve);
                presetBActiveCurves.Add(speaker.SpeakerPresetCategoryBActiveCurve);
                presetCActiveCurves.Add(speaker.SpeakerPresetCategoryCActiveCurve);
            }

            IsWaysCountMismatch = isWaysCountMismatch;
            IsManufacturerMismatch = isManufacturerMismatch;
            IsApplicationMismatch = isApplicationMismatch;
            // An application mismatch is left out of the global flag: speakers running different
            // applications can still be edited together.
            IsGlobalMismatch = isGeneralMismatch || isManufacturerMismatch || isWaysCountMismatch;

            // With a global mismatch, m_shouldApply stays false and no library lookup or category
            // update happens.
            if (IsGlobalMismatch) { return; }

            // The badge shows when any selected item has an active curve in any category that is
            // non-null and not named like the flat curve, compared case-insensitively.
            if (m_selectedItems.CountGreaterThan(0, x =>
                (x.SpeakerPresetCategoryAActiveCurve != null && !x.SpeakerPresetCategoryAActiveCurve.Equals(ManufacturerEqCurveFile.Flat.Name, StringComparison.OrdinalIgnoreCase))
                || (x.SpeakerPresetCategoryBActiveCurve != null && !x.SpeakerPresetCategoryBActiveCurve.Equals(ManufacturerEqCurveFile.Flat.Name, StringComparison.OrdinalIgnoreCase))
                || (x.SpeakerPresetCategoryCActiveCurve != null && !x.SpeakerPresetCategoryCActiveCurve.Equals(ManufacturerEqCurveFile.Flat.Name, StringComparison.OrdinalIgnoreCase))))
            {
                ShowMeqBadge = true;
            }

            // Works on a copy of the library table.
            var datatable = IoC.Get<IProvideSpeakerPresetLibrary>().SafeCopyStatusLibrary();
            var selectedCategoriesA = new List<ManufacturerEqCategory>();
            var selectedCategoriesB = new List<ManufacturerEqCategory>();
            var selectedCategoriesC = new List<ManufacturerEqCategory>();

            // With no speaker read, or only null ids, the manufacturer filter receives an empty
            // id.
            if (manufId == null) { manufId = ""; }

            //filter availableApplications
            var speakers =
                datatable.Rows
                    .OfType<DataRow>()
                    .Where(x => x["Brand"].Equals(Brand) && x["Family"].Equals(Family) && x["Model"].Equals(Model))
                    .Select(x => x["Data"])
                    .OfType<SpeakerConfiguration>()
                    .Where(x => x.IsValidForManufacturer(manufId));

            // Only library rows whose Brand, Family and Model equal the shared values, whose Data
            // is a SpeakerConfiguration and that pass the manufacturer check reach here.
            foreach(var speaker in speakers)
            {
                // The flag records whether this configuration has as many ways as the selection,
                // e.g. false for a 3-way entry when the speakers are 2-way.
                var availableApplication = new PresetApplicationWrapper(speaker.ApplicationName, speaker.Ways.Count == WaysCount);

                // A wrapper already listed is skipped, so only the first configuration is kept for
                // it.
                if (AvailableApplications.Contains(availableApplication)) { continue; }

                AvailableApplications.Add(availableApplication);
                m_selectedSpeakers.Add(speaker);

                // Only configurations whose application a selected speaker currently runs
                // contribute categories to the controllers.
                if (speakerApplications.Contains(availableApplication.Name))
                {
                    selectedCategoriesA.Add(speaker.CategoryA);
                    selectedCategoriesB.Add(speaker.CategoryB);
                    selectedCategoriesC.Add(speaker.CategoryC);
                }
            }

            // Adds the applications the speakers run that the library did not supply, using the
            // preset stored on the first speaker with that application.
            foreach(var application in speakerApplications)
            {
                PresetApplicationWrapper wrapper = new(application, true);

                if (AvailableApplications.Contains(wrapper)) { continue; }

                AvailableApplications.Add(wrapper);

                var speakerSelected = m_selectedItems.FirstOrDefault(x => x.SpeakerPresetApplication == application);
                if (speakerSelected == null) { continue; }

                var speaker = speakerSelected.GetSpeakerPreset();
                if (speaker == null) { continue; }

                m_selectedSpeakers.Add(speaker);
                selectedCategoriesA.Add(speaker.CategoryA);
                selectedCategoriesB.Add(speaker.CategoryB);
                selectedCategoriesC.Add(speaker.CategoryC);
            }

            // Each controller gets the candidate categories plus every speaker's active curve, in
            // speaker order.
            CategoryA.Update(selectedCategoriesA, presetAActiveCurves);
            CategoryB.Update(selectedCategoriesB, presetBActiveCurves);
            CategoryC.Update(selectedCategoriesC, presetCActiveCurves);

            // With mixed applications, Application stays null from the reset, so Apply later keeps
            // each speaker on its own application.
            if (IsApplicationMismatch)
            {
                m_shouldApply = true;
                return;
            }

            // m_shouldApply is set only after this assignment, so any Apply reached while it runs
            // still sees false and returns.
            Application = activeApplication;

            m_shouldApply = true;
        }

        /// <summary>
        /// Responds to a new Application: null simply reapplies curves per speaker, while a name
        /// narrows the controllers to that one configuration and applies it to all selected items.
        /// </summary>
        protected override void OnApplicationChanged()
        {
            if (Application == null)
            {
                Apply();
                return;
            }

            // A name with no gathered configuration changes nothing and applies nothing.
            var application = m_selectedSpeakers.FirstOrDefault(x => x.ApplicationName == Application);
            if (application == null) { return; }

            PresetDescription = application.Description;
            // The way names come from the configuration's first speaker entry and are shown in
            // parentheses.
            WayDescription = $"({SpeakerV2Common.Normalize(application.SpeakerPreset["speaker.0.WaysNames"])})";

            // A preset type that does not parse as an integer leaves the previous PresetType in
            // place.
            if (Int32.TryParse(application.PresetType, out var presetType)) { PresetType = presetType; }

            var presetAActiveCurves = new List<string>();
            var presetBActiveCurves = new List<string>();
            var presetCActiveCurves = new List<string>();

            // Active curves are read from every selected item, with no type filter here.
            foreach(var speaker in m_selectedItems)
            {
                presetAActiveCurves.Add(speaker.SpeakerPresetCategoryAActiveCurve);
                presetBActiveCurves.Add(speaker.SpeakerPresetCategoryBActiveCurve);
                presetCActiveCurves.Add(speaker.SpeakerPresetCategoryCActiveCurve);
            }

            CategoryA.Update(new List<ManufacturerEqCategory>() { application.CategoryA }, presetAActiveCurves);
            CategoryB.Update(new List<ManufacturerEqCategory>() { application.CategoryB }, presetBActiveCurves);
            CategoryC.Update(new List<ManufacturerEqCategory>() { application.CategoryC }, presetCActiveCurves);
            // Once one application is chosen for all items, the earlier mismatch no longer holds.
            IsApplicationMismatch = false;

            Apply();
        }

        /// <summary>
        /// Loads the chosen application's preset onto each item with the way it occupies, then sets
        /// each category's selected curve, restoring earlier curves where nothing is selected or no
        /// configuration applies.
        /// </summary>
        public override void Apply()
        {
            if (m_selectedItems == null || m_selectedItems.Count == 0 || !m_shouldApply || !canApply()) { return; }

            var selectedCategories = new Dictionary<ISupportSpeakerPresetLoad, List<ManufacturerEqCurveFile>>();

            SpeakerConfiguration newSpeakerPreset = null;
            bool reload = false;

            if (Application != null)
            {
                newSpeakerPreset = m_selectedSpeakers.FirstOrDefault(x => x.ApplicationName == Application);

                if (newSpeakerPreset != null)
                {
                    // Pairs each item with the way index passed to LoadSpeakerPreset; the pairs
                    // are loaded only after every item's current curves are recorded.
                    var speakersTempWays = new List<(int index, ISupportSpeakerPresetLoad speaker)>();
                    foreach(var curSpeaker in m_selectedItems)
                    {
                        if (curSpeaker is ISpeakerableContainer speakerableContainer)
                        {
                            // For a container, the owning speaker is the first selected ISpeaker
                            // that has one of the container's speakerables as a way member;
                            // without one, the item is skipped entirely.
                            var speaker = m_selectedItems
                                .OfType<ISpeaker>()
                                .FirstOrDefault(s => s.Ways.Select(w => w.Member).Any<ISpeakerable>(speakerableContainer.Speakerables.Contains));

                            if (speaker == null) { continue; }

                            // When every way has a member and all members sit in one container,
                            // the container carries the whole speaker and loads from way 0.
                            if (speaker.Ways.All(w => w.Member != null)
                                && speaker.Ways
                                      .Select(w => w.Member.SpeakerableContainer)
                                      .Distinct()
                                      .CountEquals(1))
                            {
                                speakersTempWays.Add((0, curSpeaker));
                            }
                            else
                            {
                                // Otherwise the container holds one way, and that way's Index is
                                // used, e.g. 1 for a container holding only the second way.
                                var index = speaker.Ways
                                    .Where(w => w.Member != null && w.Member.SpeakerableContainer == speakerableContainer)
                                    .Select(s => s.Index)
                                    .First();

                                speakersTempWays.Add((index, curSpeaker));
                            }
                        }
                        else if (curSpeaker is ISpeaker)
                        {
                            speakersTempWays.Add((0, curSpeaker));
                        }
                        else { continue; }

                        // The curves loaded before the preset are recorded in A, B, C order and
                        // later read back by each controller's Index, so they can be restored
                        // after the preset load replaces them.
                        selectedCategories.Add(curSpeaker, new List<ManufacturerEqCurveFile>
                        {
                            curSpeaker.GetLoadedCategoryCurveFile((int)ManufacturerEqCategoryType.A),
                            curSpeaker.GetLoadedCategoryCurveFile((int)ManufacturerEqCategoryType.B),
                            curSpeaker.GetLoadedCategoryCurveFile((int)ManufacturerEqCategoryType.C)
                        });
                    }

                    // reload marks that at least one preset was loaded, which triggers LoadDetails
                    // at the end.
                    foreach((int way, ISupportSpeakerPresetLoad speaker) in speakersTempWays)
                    {
                        speaker.LoadSpeakerPreset(newSpeakerPreset, way);
                        reload = true;
                    }
                }
            }

            foreach(var speaker in m_selectedItems)
            {
                // Without a newly loaded preset, each item uses the configuration for its own
                // application.
                SpeakerConfiguration speakerConfig = newSpeakerPreset ?? m_selectedSpeakers.FirstOrDefault(x => x.ApplicationName == speaker.SpeakerPresetApplication);
                var oldCategories = selectedCategories.GetValueOrDefault(speaker);

                // With no configuration, the item only gets its recorded curves back, and those
                // exist only for items that a new preset was loaded onto.
                if (speakerConfig == null)
                {
                    if (oldCategories != null)
                    {
                        loadCategoryCurveFile(speaker, oldCategories[CategoryA.Index], CategoryA.Index);
                        loadCategoryCurveFile(speaker, oldCategories[CategoryB.Index], CategoryB.Index);
                        loadCategoryCurveFile(speaker, oldCategories[CategoryC.Index], CategoryC.Index);
                    }

                    continue;
                }

                foreach(var category in CategoryA.ToEnumerable().Merge(CategoryB, CategoryC))
                {
                    if (category.SelectedWrapper != null)
                    {
                        // Picks the configuration's category at this controller's Index, counting
                        // A, B, C, and uses it as the key into the selected curve's files.
                        var key = speakerConfig.CategoryA.ToEnumerable().Merge(speakerConfig.CategoryB, speakerConfig.CategoryC).ElementAt(category.Index);

                        if (category.SelectedWrapper.Files.TryGetValue(key, out var file)) { loadCategoryCurveFile(speaker, file, category.Index); }
                        else
                        {
                            // Containers are identified in the log by their root element and
                            // speakers by themselves, falling back to ToString.
                            IEntity logInfos = speaker is ISpeakerableContainer container ? container.RootElement() as IEntity : speaker as ISpeaker;
                            var source = logInfos?.GetLogInfos() ?? speaker.ToString();

                            LogManager.WriteError($"Can't load selected MEQ {category.SelectedWrapper.Name} to speaker {source}");
                        }
                    }
                    else if (oldCategories != null) { loadCategoryCurveFile(speaker, oldCategories[category.Index], category.Index); }
                }
            }

            // Reloading refreshes every displayed value from the speakers' new preset state.
            if (reload) { LoadDetails(); }
        }

        #endregion
    }
}
