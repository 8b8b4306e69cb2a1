using System.Windows.Controls;
using DalroVio.Controls.Designer;

namespace Armonia.Workspace.Helpers
{
    /// <summary>
    /// The workspace's designer boxes hold each entity in a content control of its own, which the designer box item
    /// wraps: these helpers go from the item to the entity.
    /// </summary>
    public static class DesignerBoxItemExtensions
    {
        /// <summary>
        /// The content <paramref name="item"/> stands for: the entity of its inner content control, or its own content
        /// when it holds no content control.
        /// </summary>
        public static object GetContentFromDesignerBoxItem(this DesignerBox designerBox, DesignerBoxItem item)
        {
            if (item == null)
                return null;
            return item.Content is ContentControl inner ? inner.Content : item.Content;
        }
    }
}
