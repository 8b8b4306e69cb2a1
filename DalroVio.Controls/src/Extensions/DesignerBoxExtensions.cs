using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalroVio.Controls.Designer;

namespace DalroVio.Controls.Extensions;

public static class DesignerBoxExtensions
{
    /// <summary>
    /// The elements in reading order as they stand on the designer box: top to bottom, then left to right. An
    /// element inside another item (a rack, a group) counts at its place on the box, not inside its container.
    /// </summary>
    public static IEnumerable<T> SortItems<T>(this IEnumerable<T> items, DesignerBox designerBox) where T : FrameworkElement
    {
        return items
            .Select(item => new { Item = item, Position = positionOn(item, designerBox) })
            .OrderBy(x => x.Position.Y)
            .ThenBy(x => x.Position.X)
            .Select(x => x.Item)
            .ToList();
    }

    /// <summary>
    /// The element's top-left corner in the designer box's coordinates; an element not shown in the box keeps its
    /// canvas position.
    /// </summary>
    private static Point positionOn(FrameworkElement item, DesignerBox designerBox)
    {
        if (item.IsDescendantOf(designerBox))
        {
            return item.TranslatePoint(new Point(0, 0), designerBox);
        }

        var left = DesignerCanvas.GetLeft(item);
        var top = DesignerCanvas.GetTop(item);
        return new Point(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top);
    }
}
