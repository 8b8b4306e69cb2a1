/*
 * Supplies the Adau model WPF resources and reacts to Adau entity events. The static constructor
 * loads nine resource dictionaries from XAML files in this assembly. It also registers a handler
 * that reads an RMS limiter's link multiplier from the last loaded layout. The Resources property
 * hands the same nine dictionaries to the host. Activation subscribes to the audio system's entity
 * added and removed events so that each AdauBased entity's SynchronizationForcedDueToLocking event
 * shows a warning box, and deactivation removes those subscriptions.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Windows.Converters;
using DalroVio.Audio.Windows;
using DalroVio.Controls.Layout;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Plugins;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace DalroVio.Audio.Models.Adau.UI
{
    /// <summary>
    /// This class represents the Adau UI plugin.
    /// </summary>
    [PluginInformation(
        "B3B386C2-2784-4859-A427-9D30CEBB785C",
        "Adau models UI",
        typeof(WpfResourcesPlugin),
        Author = "Sam Example",
        Description = "Plugin used to store adau models ui",
        Version = "1.0.1.16",
        Signature = "C1295D6AFEBE8AA60718A4D789FB00D9E995940D543C79D78BA1DA8E1438BA3EFD74FEF2F6E3BA08FCE76ED69289684FB306A097ED5D4350B23178BB68531E3C09DCBA4F942A9F4CE34889C65A82A09B0A8E62E238200D70528116DF1DAEDC5CD17972052D3CDB9813A6ED0BBDBE0EA74E0AF216A35603FAA89B308FE6A91330",
        LoadPriority = 83)]
    public class AdauUIPlugin : WpfResourcesPlugin
    {

        #region Fields

        /// <summary>
        /// Store the module resources.
        /// </summary>
        private static readonly ResourceDictionary[] m_resources;

        #endregion

        #region Constructors / Destructor

        /// <summary>
        /// Initialize static properties of the <see cref="AdauUIPlugin"/> class.
        /// </summary>
        static AdauUIPlugin()
        {
            // The array has exactly nine slots, one per source assigned below, so a new template
            // file needs a new slot here or its index throws IndexOutOfRangeException.
            m_resources = new ResourceDictionary[]
            {
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary(),
                new ResourceDictionary()
            };

            // Build base uri.
            var baseAssemlyName = Assembly.GetExecutingAssembly().GetName().Name;

            m_resources[0].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/DigiMod/DataTemplates.xaml");
            m_resources[1].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/LiteMod/DataTemplates.xaml");
            m_resources[2].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/DigiModDspL/DataTemplates.xaml");
            m_resources[3].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/MiniMod/DataTemplates.xaml");
            m_resources[4].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/MDrive/DataTemplates.xaml");
            m_resources[5].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/Ipal/DataTemplates.xaml");
            m_resources[6].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/MSeries/DataTemplates.xaml");
            // Unlike its neighbours, index 7 loads plot templates from the Base folder rather than
            // one model's DataTemplates.xaml.
            m_resources[7].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/Base/PlotDataTemplates.xaml");
            m_resources[8].TrySetSource($@"pack://application:,,,/{baseAssemlyName};component/OttoCanali/DataTemplates.xaml");

            // Register the link multiplier handler for the limiters
            LegacyPawHelper.RegisterComponentHandler<RMSLimiter, double>("LinkMultiplier", RetrieveRmsLimiterLinkMultiplier);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a list of resources which will be injected into the running Windows <see cref="Application"/> instance
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            // As an iterator, this getter runs only when enumerated, and every plugin instance
            // yields the same nine static dictionary objects in index order.
            get
            {
                if (m_resources != null)
                {
                    foreach (var res in m_resources)
                    {
                        yield return res;
                    }
                }
                yield break;
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="AdauUIPlugin"/> class.
        /// </summary>
        /// <param name="host">The host of this plugin.</param>
        protected AdauUIPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// OnEntityAdded attaches this handler to each AdauBased entity. It shows a warning with
        /// the localized DesignNotStoredDueLocking text and a caption such as "Amp1 - DigiMod",
        /// built from the entity name and the model name.
        /// </summary>
        private void adauBased_SynchronizationForcedDueToLocking(object sender, EventArgs e)
        {
            // This is a direct cast, so a sender that is not an AdauBased throws
            // InvalidCastException.
            var adauBased = (AdauBased)sender;
            // MessageBox.Show is modal and returns only after the user clicks OK.
            MessageBox.Show(LocalizationManager.GetResource<string>(AudioCommonTextKeys.DesignNotStoredDueLocking),
                            $@"{adauBased.Name} - {adauBased.Model.Name}",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            // The pattern match skips entities that are not AdauBased, so only Adau entities get
            // the locking warning.
            if (e.Entity is AdauBased adauBased)
            {
                adauBased.SynchronizationForcedDueToLocking += adauBased_SynchronizationForcedDueToLocking;
            }
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is AdauBased adauBased)
            {
                // This mirrors OnEntityAdded, so a removed entity no longer holds a reference to
                // this plugin; removing a handler that was never added does nothing.
                adauBased.SynchronizationForcedDueToLocking -= adauBased_SynchronizationForcedDueToLocking;
            }
        }

        /// <summary>
        /// The static constructor registers this method under "LinkMultiplier". It finds the layout
        /// id tied to the limiter's channel and "PowerComboBoxSelectedValue", then returns whatever
        /// the last loaded layout gives for "SelectedValue".
        /// </summary>
        private static bool RetrieveRmsLimiterLinkMultiplier(RMSLimiter container, out double value)
        {
            var layoutId = DataContextToLayoutDataConverter.FindLayoutId(container.Channel, "PowerComboBoxSelectedValue");
            return LayoutManager.TryGetPropertyValueFromLastLoadedLayout(layoutId, "SelectedValue", out value);
        }

        /// <inheritdoc />
        protected override void OnActivate()
        {
            base.OnActivate();

            // The handlers are attached only when the host is an IAudioPluginHost; otherwise a
            // warning is logged and no entity gets the locking handler.
            if (Host is IAudioPluginHost host)
            {
                // Only entities added after activation are hooked, because entities already in the
                // audio system are not walked here.
                host.AudioSystem.EntityAdded += OnEntityAdded;
                host.AudioSystem.EntityRemoved += OnEntityRemoved;
            }
            else
            {
                LogManager.Write(LogMessageType.Warning, $@"Could not add periodic invocations to the audio system since the plugin Host does not implement {nameof(IAudioPluginHost)}");
            }
        }

        /// <inheritdoc />
        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            // The same host check as in OnActivate makes the unsubscription match the
            // subscription.
            if (Host is IAudioPluginHost host)
            {
                host.AudioSystem.EntityAdded -= OnEntityAdded;
                host.AudioSystem.EntityRemoved -= OnEntityRemoved;
            }
        }

        #endregion
    }
}
