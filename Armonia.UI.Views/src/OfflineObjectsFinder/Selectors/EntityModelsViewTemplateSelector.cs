/*
 * Chooses the data template for group headers, bottom-level groups and entity models in a grouped
 * view. Each template is looked up by resource key from the container.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Armonia.UI.Views.OfflineObjectsFinder.Selectors
{
    public class EntityModelsViewTemplateSelector : DataTemplateSelector
    {
        #region Static Members

        private static class Instancer
        {
            internal static readonly EntityModelsViewTemplateSelector _Instance = new();
        }

        public static EntityModelsViewTemplateSelector Default { get { return Instancer._Instance; } }

        #endregion Static Members

        #region Methods

        public override DataTemplate? SelectTemplate(object? item, DependencyObject container)
        {
            string? templateKey = null;
            if (item is CollectionViewGroup)
            {
                CollectionViewGroup group = (CollectionViewGroup)item;
                // Bottom-level groups directly hold items. A group whose name is the empty string
                // gets the NoName template, and any other name gets TEMPLATE_FinalGroup.
                if (group.IsBottomLevel)
                    templateKey = (string)group.Name == string.Empty ? "TEMPLATE_FinalGroup_NoName" : "TEMPLATE_FinalGroup";
                else
                    templateKey = "TEMPLATE_Group";
            }
            else if (item is DalroVio.Entities.IEntityModel)
                templateKey = "TEMPLATE_Model";

            DataTemplate? dataTemplate = null;
            // Item types other than groups and entity models leave the key null and go straight to
            // the base selector.
            if (templateKey is not null)
            {
                FrameworkElement? fe = container as FrameworkElement;
                if (fe is not null)
                    dataTemplate = fe.TryFindResource(templateKey) as DataTemplate;
            }

            return dataTemplate ?? base.SelectTemplate(item, container);
        }

        #endregion Methods
    }
}
