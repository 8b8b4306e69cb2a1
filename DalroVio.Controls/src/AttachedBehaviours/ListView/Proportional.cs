/*
 * Provides an attached Width for a GridViewColumn that marks the column as proportional and stores
 * its weight, which defaults to 1.0. IsProportionalColumn and GetProportionalWidth delegate to the
 * ColumnLayout helpers, keyed on WidthProperty.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.AttachedBehaviours.ListView
{
    /// <summary>
    /// Provides attached depenedency properties for proportional <see cref="GridViewColumn"/>.
    /// </summary>
    public sealed class Proportional : ColumnLayout
    {
        #region Constructors

        /// <summary>
        /// The constructor is private, so only the static members are used.
        /// </summary>
        private Proportional()
        {
        }
        #endregion

        #region Methods

        [AttachedPropertyBrowsableForType(typeof(GridViewColumn))]
        public static double GetWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthProperty);
        }

        public static void SetWidth(DependencyObject obj, double value)
        {
            obj.SetValue(WidthProperty, value);
        }

        #endregion

        #region Public Methods

        public static bool IsProportionalColumn(GridViewColumn column)
        {
            // A null column counts as not proportional. Otherwise the result depends on
            // HasPropertyValue finding a Width on the column.
            return column is not null && HasPropertyValue(column, WidthProperty);
        }

        public static double? GetProportionalWidth(GridViewColumn column)
        {
            return GetColumnWidth(column, WidthProperty);
        }
        #endregion

        #region Fields

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", typeof(double), typeof(Proportional),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion
    }
}
