/*
 * Chooses a data template for items that implement IComponentContainer, leaving subclasses to
 * decide whether a component is supported and which resource key each case uses. The key is
 * resolved from the container element upward, or from application resources when the container is
 * not a FrameworkElement. Any other item falls through to the base selector. SelectTemplate is
 * sealed, so subclasses only supply the three abstract members.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Groups.UI.Views.Selectors
{
    public abstract class GroupMemberComponentTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        #region Public Methods

        public sealed override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            if (item is IComponentContainer component)
            {
                var element = container as System.Windows.FrameworkElement;

                string dataTemplateResourceKey;
                if (IsComponentSupported(component))
                    dataTemplateResourceKey = GetSupportedDataTemplateResourceKey();
                else
                    dataTemplateResourceKey = GetUnsupportedDataTemplateResourceKey();

                // A missing key or a resource that is not a DataTemplate yields null rather than
                // an exception, because TryFindResource and the as cast both return null.
                if (element != null)
                    return element.TryFindResource(dataTemplateResourceKey) as System.Windows.DataTemplate;

                return System.Windows.Application.Current?.TryFindResource(dataTemplateResourceKey) as System.Windows.DataTemplate;
            }
            return base.SelectTemplate(item, container);
        }

        protected abstract string GetSupportedDataTemplateResourceKey();

        protected abstract string GetUnsupportedDataTemplateResourceKey();

        protected abstract bool IsComponentSupported(IComponentContainer item);

        #endregion Public Methods
    }
}
