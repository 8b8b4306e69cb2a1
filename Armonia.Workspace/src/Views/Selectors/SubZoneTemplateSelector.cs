/*
 * Resolves a sub-zone DataTemplate from the container's Name alone, using the key "TEMPLATE_" plus
 * that name in the shared SubZoneTemplates resource set. The item itself is not inspected and is
 * only passed to the base fallback. A single lazily created instance is shared through Istance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.Selectors;

public class SubZoneTemplateSelector : DataTemplateSelector
{
    #region Private Fields

    private static SubZoneTemplateSelector m_istance;

    #endregion

    #region Public Properties

    public static SubZoneTemplateSelector Istance
    {
        get { return m_istance ?? (m_istance = new SubZoneTemplateSelector()); }
    }

    #endregion

    #region Public Constructors

    private SubZoneTemplateSelector()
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

        Entity.SubZoneTemplates _res = Entity.SubZoneTemplates.Istance;
        if (_res == null)
            return base.SelectTemplate(null, container);

        // Parse resource key
        string _templateKey = "TEMPLATE_" + _pName;

        // Get DataTemplate associated to the current module
        DataTemplate _template = null;

        // Check if the given resource exists
        if (_res.Contains(_templateKey))
            _template = _res[_templateKey] as DataTemplate;

        // For example, a container named "ROW" looks up TEMPLATE_ROW. If that key is absent or not
        // a DataTemplate, the base selector gets the original item.
        return _template ?? base.SelectTemplate(item, container);
    }

    #endregion
}
