/*
 * Picks a data template for an item that is a component container: subclasses decide whether the
 * item is supported and name the resource keys, and this class resolves the chosen key. Lookup
 * starts at the container when it is a FrameworkElement, otherwise in application resources. A
 * missing key or a resource that is not a template yields null, and any other item falls back to
 * the base selector.
 */
namespace DalroVio.Audio.Models.Groups.Views.Selectors;

using System;

using System.Windows;
using System.Windows.Controls;

using DalroVio.Entities;

public abstract class GroupMemberComponentTemplateSelector : DataTemplateSelector
{
    #region Protected Methods

    protected abstract bool IsComponentSupported(IComponentContainer item);

    protected abstract String GetSupportedDataTemplateResourceKey();

    protected abstract String GetUnsupportedDataTemplateResourceKey();

    #endregion Protected Methods

    #region DataTemplateSelector

    public sealed override DataTemplate SelectTemplate(object? item, DependencyObject? container)
    {
        if (item is IComponentContainer componentContainer)
        {
            var resKey = IsComponentSupported(componentContainer) ? GetSupportedDataTemplateResourceKey() : GetUnsupportedDataTemplateResourceKey();
            if (container is FrameworkElement element)
                return element.TryFindResource(resKey) as DataTemplate;
            return Application.Current?.TryFindResource(resKey) as DataTemplate;
        }

        return base.SelectTemplate(item, container);
    }
    #endregion DataTemplateSelector
}
