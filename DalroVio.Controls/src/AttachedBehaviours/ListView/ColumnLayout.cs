using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.AttachedBehaviours.ListView
{
    /// <summary>
    /// Base of the attached column width rules of a list view (for example <see cref="Proportional"/>):
    /// reads the rule's value from a <see cref="GridViewColumn"/>.
    /// </summary>
    public abstract class ColumnLayout
    {
        /// <summary>
        /// True when the column carries a value of its own for <paramref name="property"/>.
        /// </summary>
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty property)
        {
            return column != null && column.ReadLocalValue(property) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// The column's own value of <paramref name="property"/>; null when it has none.
        /// </summary>
        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty property)
        {
            if (!HasPropertyValue(column, property))
            {
                return null;
            }

            return (double)column.GetValue(property);
        }
    }
}
