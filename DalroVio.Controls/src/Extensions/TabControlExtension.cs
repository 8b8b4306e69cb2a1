/*
 * Finds a named element inside the selected tab's content template. It locates the
 * PART_SelectedContentHost presenter and then searches ContentTemplate within it.
 */
using System.Windows.Controls;
using DalroVio.Extensions;

namespace DalroVio.Controls.Extensions;

public static class TabControlExtension
{
    public static T? FindContentTemplateElement<T>(this TabControl tabControl, string name)
    {
        ContentPresenter presenter = tabControl.Template.FindName("PART_SelectedContentHost", tabControl) as ContentPresenter;

        if(presenter is null)
        {
            // The control's template lacks the part, or the part is not a ContentPresenter.
            return default;
        }

        if (tabControl.ContentTemplate.FindName(name, presenter) is object target)
        {
            return target.ConvertTo<T>();
        }

        return default;
    }
}
