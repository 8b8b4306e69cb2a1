/*
 * Loads and applies active-speaker presets for a set of selected speakers. When the base class
 * hands over a selection, LoadDetails resets the shown state, checks that every item shares one
 * model, and lists that model's default and alternative default presets by application name,
 * recording each in a name-to-preset registry. Setting Application runs OnApplicationChanged,
 * which looks the name up in that registry, shows the preset's notes and calls Apply. Apply builds
 * one routing configuration from the first item and starts a background load on every item, so the
 * registry must be filled by LoadDetails before any application is set.
 */
using Armonia.Workspace.Localization;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub
{
    public class ActiveSpeakerPresetController : BasePresetController<ISupportActiveSpeakerPresetLoad>
    {
        #region Private Members
        IActiveSpeakerModel m_model;
        /// <summary>
        /// Maps each listed application name to the preset that supplies it; filled only by
        /// LoadDetails and read by OnApplicationChanged and Apply.
        /// </summary>
        private readonly Dictionary<string, AudioSystemStatusEntity> m_selectedApplicationsRegistry;
        /// <summary>
        /// True only while LoadDetails itself sets Application, which lets OnApplicationChanged
        /// show the preset without applying it.
        /// </summary>
        private bool m_isLoadingDetails;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the model.
        /// </summary>
        public IActiveSpeakerModel Model
        {
            get { return m_model; }
            private set
            {
                if (m_model == value)
                    return;

                m_model = value;
                OnPropertyChanged(nameof(Model));
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveSpeakerPresetController"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public ActiveSpeakerPresetController(Preset parent)
            : base(parent)
        {
            m_selectedApplicationsRegistry = new Dictionary<string, AudioSystemStatusEntity>();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Loads the details.
        /// </summary>
        protected override void LoadDetails()
        {
            // Resets everything so a new or empty selection never shows values from the previous
            // one; setting Application to null runs OnApplicationChanged, which returns at once on
            // null.
            Model = null;
            Application = null;
            PresetDescription = null;
            IsGlobalMismatch = false;
            IsApplicationMismatch = false;
            AvailableApplications.Clear();
            m_selectedApplicationsRegistry.Clear();

            if (m_selectedItems == null || m_selectedItems.Count == 0)
                return;

            var refApplication = (string)null;
            var applicationsMismatch = false;
            foreach (var item in m_selectedItems)
            {
                // The first item fixes the model; with models A, A, B the third item sets
                // IsGlobalMismatch and returns before any application is listed.
                if (Model == null)
                    Model = item.ActiverSpeakerModel;
                else if (Model != item.ActiverSpeakerModel)
                {
                    IsGlobalMismatch = true;
                    return;
                }

                var currentItemApplication = item.ActiveSpeakerApplication;
                // With applications "X", "X", "Y" the flag becomes true, but the loop continues so
                // every item's model is still checked.
                if (refApplication == null)
                    refApplication = currentItemApplication;
                else if (currentItemApplication != refApplication)
                    applicationsMismatch = true;
            }

            IsApplicationMismatch = applicationsMismatch;

            var defPresetHolder = Model as ICanHaveDefaultPreset;
            if (defPresetHolder != null && defPresetHolder.DefaultPreset != null)
            {
                var defPreset = defPresetHolder.DefaultPreset;
                var applicationName = default(string);
                // The name comes from the preset's registry entry; a missing or empty entry falls
                // back to the localized default text.
                if (defPreset.Status.Registry.ContainsKey("activespeakerapplication"))
                {
                    applicationName = defPreset.Status.Registry["activespeakerapplication"] as string;
                    if (string.IsNullOrEmpty(applicationName))
                        applicationName = LocalizationManager.GetResource<string>(TextKeysWorkspace.Default);
                }
                else
                    applicationName = LocalizationManager.GetResource<string>(TextKeysWorkspace.Default);

                var application = new PresetApplicationWrapper(applicationName, isAvailable: true);
                // The check uses the wrapper's equality; when it reports a match, the preset is
                // neither listed nor recorded, so the first preset listed under a name wins.
                if (!AvailableApplications.Contains(application))
                {
                    AvailableApplications.Add(application);
                    m_selectedApplicationsRegistry.Add(applicationName, defPreset);
                }
            }

            var alternativePresetHolder = Model as ICanHaveAlternativeDefaultPresets;
            if (alternativePresetHolder != null && alternativePresetHolder.AlternativeDefaultPresets.Count > 0)
            {
                foreach (var altPreset in alternativePresetHolder.AlternativeDefaultPresets)
                {
                    var defPreset = altPreset.Value;

                    var applicationName = default(string);
                    // For alternative presets the fallback name is the preset's key in the model's
                    // collection.
                    if (defPreset.Status.Registry.ContainsKey("activespeakerapplication"))
                    {
                        applicationName = defPreset.Status.Registry["activespeakerapplication"] as string;
                        if (string.IsNullOrEmpty(applicationName))
                            applicationName = altPreset.Key;
                    }
                    else
                        applicationName = altPreset.Key;

                    var application = new PresetApplicationWrapper(applicationName, isAvailable: true);
                    if (!AvailableApplications.Contains(application))
                    {
                        AvailableApplications.Add(application);
                        m_selectedApplicationsRegistry.Add(applicationName, defPreset);
                    }
                }
            }

            // A model without any default or alternative preset leaves nothing to choose, so the
            // whole selection counts as a mismatch.
            if (AvailableApplications.Count == 0)
            {
                IsGlobalMismatch = true;
                return;
            }

            // When the items disagree, Application stays null, so no entry is selected.
            if (IsApplicationMismatch)
                return;

            // The shared application is selected only when all items agree. Setting it also calls
            // OnApplicationChanged, which shows it if it is a listed name without applying it.
            m_isLoadingDetails = true;
            try
            {
                // If refApplication is not a registry key, OnApplicationChanged returns early and
                // PresetDescription stays null.
                Application = refApplication;
            }
            finally
            {
                m_isLoadingDetails = false;
            }
        }

        /// <summary>
        /// Called when [application changed].
        /// </summary>
        protected override void OnApplicationChanged()
        {
            if (Application == null)
                return;

            AudioSystemStatusEntity status;
            // Names not recorded by LoadDetails leave the description and mismatch flag unchanged.
            if (!m_selectedApplicationsRegistry.TryGetValue(Application, out status))
                return;

            if (status.Status.Registry.ContainsKey("activespeakerapplicationnotes"))
                PresetDescription = status.Status.Registry["activespeakerapplicationnotes"] as string;
            else
                PresetDescription = string.Empty;

            // A chosen preset will be loaded on every item, so the items no longer differ.
            IsApplicationMismatch = false;

            // Also runs when LoadDetails sets the selection's current application; that preset
            // is not sent to the speakers again.
            if (!IsGlobalMismatch && !m_isLoadingDetails)
                Apply();

        }

        /// <summary>
        /// Applies this instance.
        /// </summary>
        public override void Apply()
        {
            if (m_selectedItems == null || m_selectedItems.Count == 0)
                return;

            AudioSystemStatusEntity status;
            // Only presets recorded by LoadDetails can be applied; any other Application value
            // ends the call.
            if (!m_selectedApplicationsRegistry.TryGetValue(Application, out status))
                return;

            // The configuration is built once from the first item, and the same object is passed
            // to every item.
            var routingConfig = m_selectedItems[0].ConvertPamToRoutingConfiguration(status);
            if (routingConfig == null)
                return;

            // A preset without a stored name is sent as "-".
            if (status.Status.Registry.ContainsKey("activespeakerpresetname"))
                routingConfig.PresetName = status.Status.Registry["activespeakerpresetname"] as string;
            else
                routingConfig.PresetName = "-";

            // Without a stored application, the selected name is used, which for the default
            // preset can be the localized default text.
            if (status.Status.Registry.ContainsKey("activespeakerapplication"))
                routingConfig.Application = status.Status.Registry["activespeakerapplication"] as string;
            else
                routingConfig.Application = Application;

            foreach (var item in m_selectedItems)
            {
                var toLoad = item;
                // Tasks are started without waiting, so Apply returns before the speakers finish
                // loading, and the order in which items load is not fixed.
                System.Threading.Tasks.Task.Factory.StartNew(() => toLoad.LoadActiveSpeaker(routingConfig));
            }
        }

        #endregion

    }
}
