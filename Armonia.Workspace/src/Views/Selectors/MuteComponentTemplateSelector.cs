/*
 * Chooses one of two templates, both assigned from XAML, for MuteComponentWrapper items, depending
 * on whether the wrapped Mute implements IEditableMultiComponent; any other item gets the base
 * selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.Selectors;

public class MuteComponentTemplateSelector : DataTemplateSelector
{
    #region Public Properties

    public DataTemplate IEditableComponentTemplate
    {
        get;
        set;
    }

    public DataTemplate IEditableMultiComponentTemplate
    {
        get;
        set;
    }

    #endregion

    #region Public Constructors

    public MuteComponentTemplateSelector()
    {
    }

    #endregion

    #region Public Overrides

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        DalroVio.Audio.Common.MuteComponentWrapper _w = item as DalroVio.Audio.Common.MuteComponentWrapper;

        if (_w == null)
            return base.SelectTemplate(item, container);

        // Check component interface
        if (_w.Mute is DalroVio.Entities.Components.IEditableMultiComponent)
            return IEditableMultiComponentTemplate;

        // A wrapper whose Mute is not a multi component, including a null Mute, gets this
        // template, which is null if it was never set.
        return IEditableComponentTemplate;
    }

    #endregion
}
