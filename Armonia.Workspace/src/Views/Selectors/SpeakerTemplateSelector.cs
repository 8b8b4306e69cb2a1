/*
 * Looks up a speaker DataTemplate in the shared SpeakerTemplates resource set, using a key built
 * from the container's Name and the speaker model type. The item must be an IEntity whose Model is
 * an ISpeakerModel, and the container must be a named FrameworkElement; a failed check returns the
 * base result with a null item. A single lazily created instance is shared through Istance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.Selectors;

public class SpeakerTemplateSelector : DataTemplateSelector
{
    #region Private Fields

    private static SpeakerTemplateSelector m_istance;

    #endregion

    #region Public Properties

    public static SpeakerTemplateSelector Istance
    {
        // The instance is created on first read; the private constructor makes this the only way
        // to obtain one.
        get { return m_istance ?? (m_istance = new SpeakerTemplateSelector()); }
    }

    #endregion

    #region Public Constructors

    private SpeakerTemplateSelector()
    { }

    #endregion

    #region Public Overriden Methods

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        FrameworkElement _containerFE = container as FrameworkElement;
        if (_containerFE == null)
            return base.SelectTemplate(null, container);

        // Check parent name
        string _pName = _containerFE.Name;
        if (string.IsNullOrWhiteSpace(_pName))
            return base.SelectTemplate(null, container);

        Entity.SpeakerTemplates _res = Entity.SpeakerTemplates.Istance;
        if (_res == null)
            return base.SelectTemplate(null, container);

        // Parse resource key
        string _templateKey = string.Format("TEMPLATE_{0}_", _pName);

        DalroVio.Entities.IEntity _speaker = item as DalroVio.Entities.IEntity;
        if (_speaker == null)
            return base.SelectTemplate(null, container);

        DalroVio.Entities.Windows.Speakers.ISpeakerModel _model = _speaker.Model as DalroVio.Entities.Windows.Speakers.ISpeakerModel;
        if (_model == null)
            return base.SelectTemplate(null, container);

        // This switch has only a default branch, so every model type produces the same key, e.g. a
        // container named "LIST" gives TEMPLATE_LIST_SPEAKER.
        switch (_model.SpeakerModelType)
        {
            default:
                _templateKey += "SPEAKER";
                break;
        }

        // Get DataTemplate associated to the current module
        DataTemplate _template = null;

        // Check if the given resource exists
        if (_res.Contains(_templateKey))
            _template = _res[_templateKey] as DataTemplate;

        // A missing key, or a resource that is not a DataTemplate, defers to the base selector
        // with the original item.
        return _template ?? base.SelectTemplate(item, container);
    }

    #endregion
}
