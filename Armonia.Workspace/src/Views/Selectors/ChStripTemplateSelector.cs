/*
 * Picks a channel-strip DataTemplate by building a resource key and looking it up in the shared
 * EntityViewStates resource set. The key is made of three parts: the container's Name, the design
 * mode read from the nearest parent ContentPresenter's DataContext, and a module tag chosen from
 * the runtime type of the entity object. Its form is TEMPLATE_{name}{MODE}_{module}. When that key
 * is missing, some modules retry with a key built from a fixed default container name in place of
 * name plus mode. Any failed check or missing template ends in the base DataTemplateSelector
 * result, and one lazily created instance is shared through Istance.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.Selectors;

public sealed class ChStripTemplateSelector : DataTemplateSelector
{
    #region Public Fields

    /// <summary>
    /// Module tags form the last segment of every template key, so their values must match the
    /// resource keys exactly.
    /// </summary>
    public const string AMPLIFIER = "AMPLIFIER";
    public const string GROUP = "GROUP";
    public const string RACK = "RACK";
    public const string SPEAKER = "SPEAKER";

    /// <summary>
    /// The value has no underscore, so the key segment is ACTIVESPEAKER even though the constant
    /// name has one.
    /// </summary>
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

    #endregion

    #region Private Fields

    /// <summary>
    /// Default container names used by the fallback keys, e.g. a SOURCE with no specific template
    /// retries TEMPLATE_MATRIX_SOURCE; PRIORITYSRCGPI and the controls group both resolve to LINK.
    /// </summary>
    public const string DEFAULT_SOURCE_TEMPLATE_CONTAINER_KEY = "MATRIX";
    public const string DEFAULT_PRIORITYSRCGPI_TEMPLATE_CONTAINER_KEY = "LINK";
    public const string DEFAULT_ZONE_TEMPLATE_CONTAINER_KEY = "SELECTMODE";
    public const string DEFAULT_SUBZONE_TEMPLATE_CONTAINER_KEY = "MUTE";
    public const string DEFAULT_CONTROLS_TEMPLATE_CONTAINER_KEY = "LINK";

    private static ChStripTemplateSelector m_istance;
    #endregion

    #region Public Properties

    public static ChStripTemplateSelector Istance
    {
        // The instance is created on first read and reused after that; the private constructor
        // leaves this as the only way to obtain one.
        get { return m_istance ?? (m_istance = new ChStripTemplateSelector()); }
    }

    #endregion

    #region Public Constructors

    private ChStripTemplateSelector()
    { }

    #endregion

    #region Public Overriden Methods

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Items that are not an EntityContext get the base result, which is called with a null
        // item.
        ViewModels.EntityContext _entityC = item as ViewModels.EntityContext;

        // Check entity context
        if (_entityC == null)
            return base.SelectTemplate(null, container);

        FrameworkElement _containerFE = container as FrameworkElement;
        // The container Name is the first key segment, so an unnamed container cannot form a key.
        if (_containerFE == null)
            return base.SelectTemplate(null, container);

        // Check parent name
        if (string.IsNullOrWhiteSpace(_containerFE.Name))
            return base.SelectTemplate(null, container);

        // Retrieve design mode
        ViewModels.RubberBand.Tune.Enums.Mode? _designM = DalroVio.Windows.VisualTreeHelper.FindParent<ContentPresenter>(container)?.DataContext as ViewModels.RubberBand.Tune.Enums.Mode?;
        // A missing ContentPresenter, or a DataContext that is not a Mode, stops the lookup. The
        // mode text is upper-cased and joined to the name with no separator, e.g. Name "CH" and a
        // mode printing as "Design" give "CHDESIGN".
        if (_designM == null)
            return base.SelectTemplate(null, container);

        // Parse chStrip info
        string
            // Parent name
            _pName = _containerFE.Name,
            // Parent name and design mode
            _pMode = _pName + _designM.Value.ToString().ToUpper();

        // Get resources
       Entity.EntityViewStates _res = Entity.EntityViewStates.Istance;
        // The resource set is shared, so a null set means no key can be resolved.
        if (_res == null)
            return base.SelectTemplate(null, container);

        // Parse current module
        string _module;
        // Cases are tested top to bottom and the first match wins, so an object implementing
        // several of these interfaces gets the earliest tag. Any other type, including a null
        // EntityObject, falls to AMPLIFIER.
        switch (_entityC.EntityObject)
        {
            case DalroVio.Audio.Windows.Speakers.ISpeaker _speaker:
                _module = SPEAKER;
                break;
            case DalroVio.Entities.Grouping.IGroup _group:
                _module = GROUP;
                break;
            case DalroVio.Entities.Interfaces.IRack _rack:
                _module = RACK;
                break;
            case DalroVio.Entities.ActiveSpeakers.IActiveSpeaker _aSpeaker:
                _module = ACTIVE_SPEAKER;
                break;
            case DalroVio.Audio.Entities.PhysicalEntities.IPrioritySourceGpiEntity _pSourceGpi:
                _module = PRIORITYSRCGPI;
                break;
            case DalroVio.Audio.Entities.SourceEntities.ISourceEntity _source:
                _module = SOURCE;
                break;
            case DalroVio.Audio.Common.Windows.Zones.IZone _zone:
                _module = ZONE;
                break;
            case DalroVio.Audio.Entities.PhysicalEntities.ILevelEntity _level:
                _module = LEVEL;
                break;
            case DalroVio.Audio.Entities.PhysicalEntities.ISelectorEntity _selector:
                _module = SELECTOR;
                break;
            case DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity _touchPanel:
                _module = TOUCHPANEL;
                break;
            case DalroVio.Audio.Entities.PhysicalEntities.IViewHostStandaloneEntity _viewHost:
                _module = VIEWHOSTSTANDALONE;
                break;
            case DalroVio.Audio.Entities.PhysicalEntities.ISysStandbyGpiEntity _sysStandby:
                _module = SYSSTANDBY;
                break;
            case DalroVio.Audio.Common.Windows.Zones.SubZones.ISubZone _subzone:
                _module = SUBZONE;
                break;
            default:
                _module = AMPLIFIER;
                break;
        }

        // Parse resource key
        string _templateKey = String.Format("TEMPLATE_{0}_{1}", _pMode, _module);

        // Get DataTemplate associated to the current module
        DataTemplate _template = null;

        // Check if the given resource exists
        if (_res.Contains(_templateKey))
            _template = _res[_templateKey] as DataTemplate;

        // Set default template
        else switch (_module)
        {
            // Runs only when the first key missed. An active speaker keeps the name-plus-mode
            // prefix but uses the amplifier template, e.g. TEMPLATE_CHDESIGN_AMPLIFIER.
            case ACTIVE_SPEAKER:
                _templateKey = String.Format("TEMPLATE_{0}_{1}", _pMode, AMPLIFIER);
                break;
            case SOURCE:
                _templateKey = String.Format("TEMPLATE_{0}_{1}", DEFAULT_SOURCE_TEMPLATE_CONTAINER_KEY, _module);
                break;
            case ZONE:
                _templateKey = String.Format("TEMPLATE_{0}_{1}", DEFAULT_ZONE_TEMPLATE_CONTAINER_KEY, _module);
                break;
            case SUBZONE:
                _templateKey = String.Format("TEMPLATE_{0}_{1}", DEFAULT_SUBZONE_TEMPLATE_CONTAINER_KEY, _module);
                break;
            case PRIORITYSRCGPI:
                _templateKey = String.Format("TEMPLATE_{0}_{1}", DEFAULT_PRIORITYSRCGPI_TEMPLATE_CONTAINER_KEY, _module);
                break;
            case LEVEL:
            case SELECTOR:
            case TOUCHPANEL:
            case SYSSTANDBY:
                _templateKey = String.Format("TEMPLATE_{0}_{1}", DEFAULT_CONTROLS_TEMPLATE_CONTAINER_KEY, _module);
                break;
            // SPEAKER, GROUP, RACK, VIEWHOSTSTANDALONE and AMPLIFIER have no fallback key, so the
            // second lookup is skipped.
            default:
                _templateKey = null;
                break;
        }

        // After a hit on the first key, _templateKey still holds that key here, so this lookup
        // returns the same template again.
        if (_templateKey != null)
        {
            if (_res.Contains(_templateKey))
                _template = _res[_templateKey] as DataTemplate;
        }

        // If neither key held a DataTemplate, the base selector gets the inner Entity rather than
        // the EntityContext.
        return _template ?? base.SelectTemplate(_entityC.Entity, container);
    }

    #endregion
}
