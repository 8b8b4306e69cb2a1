/*
 * Selects the DataTemplate that shows a workspace entity inside a named container, drawing
 * templates from the shared EntityViewStates.Istance. The entity's runtime interface is mapped to
 * a category name, which is joined with the container element's Name into a TEMPLATE_ key. When
 * that key is absent, some categories retry once under a fixed default container name, and the
 * rest get the base selector's null. A single lazily created instance is exposed through Istance.
 */
namespace Armonia.Workspace.Views.Selectors
{
    using System.Windows;
    using System.Windows.Controls;
    using DalroVio.Entities;
    using DalroVio.Entities.Grouping;
    using DalroVio.Entities.Interfaces;
    using DalroVio.Audio.Windows.Speakers;
    using DalroVio.Entities.ActiveSpeakers;
    using DalroVio.Audio.Entities.SourceEntities;
    using DalroVio.Audio.Common.Windows.Zones;
    using DalroVio.Audio.Entities.PhysicalEntities;
    using DalroVio.Audio.Common.Windows.Zones.SubZones;
    using Armonia.Workspace.ViewModels;
    using Armonia.Workspace.Themes;
    using Armonia.Workspace.Views.Entity;
    using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;
    using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;


    public sealed class WsEntityTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Category names that form the last part of the template key; the type switch below yields
        /// exactly one of them for each entity.
        /// </summary>
        public const string AMPLIFIER = "AMPLIFIER";
        public const string GROUP = "GROUP";
        public const string RACK = "RACK";
        public const string SPEAKER = "SPEAKER";
        public const string ACTIVE_SPEAKER = "ACTIVESPEAKER";
        public const string SOURCE = "SOURCE";
        public const string ZONE = "ZONE";
        public const string LEVEL = "LEVEL";
        public const string SELECTOR = "SELECTOR";
        public const string TOUCHPANEL = "TOUCHPANEL";
        public const string SYSSTANDBY = "SYSSTANDBY";
        public const string SUBZONE = "SUBZONE";
        public const string VIEWHOSTSTANDALONE = "VIEWHOSTSTANDALONE";
        public const string PRIORITYSRCGPI = "PRIORITYSRCGPI";


        /// <summary>
        /// Container names put in place of the real one for the fallback lookup, each serving one
        /// category or group of categories.
        /// </summary>
        public const string DEFAULT_SOURCE_TEMPLATE_CONTAINER_KEY = "MATRIX";
        public const string DEFAULT_PRIORITYSRCGPI_TEMPLATE_CONTAINER_KEY = "LINK";       
        public const string DEFAULT_ZONE_TEMPLATE_CONTAINER_KEY = "SELECTMODE";
        public const string DEFAULT_SUBZONE_TEMPLATE_CONTAINER_KEY = "MUTE";
        public const string DEFAULT_CONTROLS_TEMPLATE_CONTAINER_KEY = "LINK";

        private static WsEntityTemplateSelector m_istance;
        public static WsEntityTemplateSelector Istance => m_istance ?? (m_istance = new WsEntityTemplateSelector());

        private WsEntityTemplateSelector()
        {
        }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var entityContext = item as EntityContext;
            if (entityContext == null)
            {
                // Items that are not an EntityContext, unnamed or non-FrameworkElement containers,
                // and a null EntityViewStates.Istance all get null from the base selector.
                return base.SelectTemplate(null, container);
            }

            if (!(container is FrameworkElement element))
            {
                return base.SelectTemplate(null, container);
            }

            string containerName = element.Name;
            if (string.IsNullOrWhiteSpace(containerName))
            {
                return base.SelectTemplate(null, container);
            }

            EntityViewStates entityState = EntityViewStates.Istance;
            if (entityState == null)
            {   
               return base.SelectTemplate(null, container);
            }

            string entity;

            // Cases are tried top to bottom and the first matching interface wins, so an object
            // implementing several of them takes the earliest category. Anything unmatched,
            // including a null EntityObject, counts as AMPLIFIER.
            switch (entityContext.EntityObject)
            {
                case ISpeaker spk:
                    entity = SPEAKER;
                    break;
                case IGroup group:
                    entity = GROUP;
                    break;
                case IRack rack:
                    entity = RACK;
                    break;
                case IActiveSpeaker aspk:
                    entity = ACTIVE_SPEAKER;
                    break;
                case IPrioritySourceGpiEntity prioritySrcGpi:
                    entity = PRIORITYSRCGPI;
                    break;
                case ISourceEntity src:
                    entity = SOURCE;
                    break;
                case IZone zone:
                    entity = ZONE;
                    break;
                case ILevelEntity lvl:
                    entity = LEVEL;
                    break;
                case ISelectorEntity sel:
                    entity = SELECTOR;
                    break;
                case ITouchPanelEntity tp:
                    entity = TOUCHPANEL;
                    break;
                case IViewHostStandaloneEntity viewhoststandalone:
                    entity = VIEWHOSTSTANDALONE;
                    break;
                case ISysStandbyGpiEntity sstandby:
                    entity = SYSSTANDBY;
                    break;
                case ISubZone subzone:
                    entity = SUBZONE;
                    break;
                default:
                    entity = AMPLIFIER;
                    break;
            }

            // The container name keeps its casing, so an element named "Panel" showing a zone
            // gives TEMPLATE_Panel_ZONE.
            string key = $"TEMPLATE_{containerName}_{entity}";            

            DataTemplate dt = null;

            if (entityState.Contains(key))
            {
                dt = entityState[key] as DataTemplate;
            }
            else
            {
                // Reached only when the specific key is absent; a present entry that is not a
                // DataTemplate skips this fallback and ends in null.
                string innerKey = null;

                switch (entity)
                {
                    // An active speaker with no template of its own reuses the amplifier template
                    // of the same container.
                    case ACTIVE_SPEAKER:
                        innerKey = $"TEMPLATE_{containerName}_{AMPLIFIER}";
                        break;
                    case SOURCE:
                        innerKey = $"TEMPLATE_{DEFAULT_SOURCE_TEMPLATE_CONTAINER_KEY}_{SOURCE}";
                        break;
                    // Continuing the example, a zone missing TEMPLATE_Panel_ZONE retries
                    // TEMPLATE_SELECTMODE_ZONE, whatever the actual container is.
                    case ZONE:
                        innerKey = $"TEMPLATE_{DEFAULT_ZONE_TEMPLATE_CONTAINER_KEY}_{ZONE}";
                        break;
                    case SUBZONE:
                        innerKey = $"TEMPLATE_{DEFAULT_SUBZONE_TEMPLATE_CONTAINER_KEY}_{SUBZONE}";
                        break;
                    case PRIORITYSRCGPI:
                        innerKey = $"TEMPLATE_{DEFAULT_PRIORITYSRCGPI_TEMPLATE_CONTAINER_KEY}_{PRIORITYSRCGPI}";
                        break;
                    case LEVEL:
                    case SELECTOR:
                    case TOUCHPANEL:
                    case SYSSTANDBY:
                        // Level, selector, touch panel and system standby entities share the LINK
                        // default, giving keys such as TEMPLATE_LINK_LEVEL.
                        innerKey = $"TEMPLATE_{DEFAULT_CONTROLS_TEMPLATE_CONTAINER_KEY}_{entity}";
                        break;
                    // Speakers, groups, racks, amplifiers and standalone view hosts have no
                    // fallback key.
                    default:
                        break;
                }

                if (innerKey != null && entityState.Contains(innerKey))
                {
                    dt = entityState[innerKey] as DataTemplate;
                }
            }

            // Passing the entity to the base selector still returns null, as the base ignores its
            // arguments.
            return dt ?? base.SelectTemplate(entityContext.Entity, container);
        }

    }
}
