/*
 * Builds the limiters grid's column definitions at initialization. Each column's width is computed
 * from the column positions and visibilities of the grid's children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Converters;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Represents the way limiters.
    /// </summary>
    public partial class WayLimitersView : UserControl
    {
        public WayLimitersView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One column is created per child element. Each column's width multi-binding passes its
        /// index i as a one-time first value, followed by a Grid.Column and Visibility pair for
        /// every child. For example, with three children the converter receives seven values.
        /// Binding to these properties makes widths re-evaluate when a card moves to another column
        /// or is hidden.
        /// </summary>
        private void LimitersGridInitialized(object sender, EventArgs e)
        {
            int columnsNumber = 0;
            var modifiers = new List<Binding>();
            foreach (UIElement uiElement in LimitersGrid.Children)
            {
                modifiers.Add(new Binding("(Grid.Column)") {Source = uiElement});
                modifiers.Add(new Binding("Visibility") {Source = uiElement});
                columnsNumber++;
            }

            for(var i = 0; i < columnsNumber; i++)
            {
                var column = new ColumnDefinition();
                MultiBinding bindings = new MultiBinding{ Converter = LimiterCardToGridWidthMultiConverter.Default, Bindings = {new Binding { Mode = BindingMode.OneTime, Source = i }}} ;
                foreach (Binding modifier in modifiers)
                {
                    bindings.Bindings.Add(modifier);
                }
                BindingOperations.SetBinding(column, ColumnDefinition.WidthProperty, bindings);
                LimitersGrid.ColumnDefinitions.Add(column);
            }
        }
    }
}
