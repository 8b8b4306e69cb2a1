/*
 * Resolves a zone DataTemplate from the container's Name alone, using the key TEMPLATE_{name} in
 * the shared ZoneTemplates resource set. The item is not inspected and is only passed to the base
 * fallback. A single lazily created instance is shared through Istance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.Selectors;

public class ZoneTemplateSelector : DataTemplateSelector
{
    #region Private Fields

    private static ZoneTemplateSelector m_istance;

    #endregion

    #region Public Properties

    public static ZoneTemplateSelector Istance
    {
        get { return m_istance ?? (m_istance = new ZoneTemplateSelector()); }
    }

    #endregion

    #region Public Constructors

    private ZoneTemplateSelector()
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
        // Without a name no key can be formed, so the base selector is called with a null item.
        if (string.IsNullOrWhiteSpace(_pName))
            return base.SelectTemplate(null, container);

        Entity.ZoneTemplates _res = Entity.ZoneTemplates.Istance;
        if (_res == null)
            return base.SelectTemplate(null, container);

        // Parse resource key
        string _templateKey = string.Format("TEMPLATE_{0}", _pName);

        // Get DataTemplate associated to the current module
        DataTemplate _template = null;

        // Check if the given resource exists
        if (_res.Contains(_templateKey))
            _template = _res[_templateKey] as DataTemplate;

        // For example, a container named "GRID" looks up TEMPLATE_GRID. If that key is absent or
        // not a DataTemplate, the base selector gets the original item.
        return _template ?? base.SelectTemplate(item, container);
    }

    #endregion
}
