/*
 * Builds the limiter grid's columns when the grid initializes, so that each column's width follows
 * the limiter cards. First, bindings to every child's Grid.Column and Visibility are collected.
 * Then one column is added per child, and each column's width gets a MultiBinding whose first
 * value is the column index, followed by all the collected bindings, evaluated by the limiter card
 * width converter.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Converters;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for WayLimitersView.xaml
    /// </summary>
    public partial class WayLimitersView : UserControl
    {
        #region Constructor
        public WayLimitersView()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Controls
        private void LimitersGridInitialized(object sender, EventArgs e)
        {
            int childsCount = 0;

            var listOfBindings = new List<Binding>();
            foreach (UIElement child in LimitersGrid.Children)
            {
                // Each child adds two bindings, column first and then visibility. With three
                // children, every converter call receives seven values: the index followed by
                // three pairs.
                listOfBindings.Add(new Binding("(Grid.Column)") { Source = child });
                listOfBindings.Add(new Binding("Visibility") { Source = child } );

                childsCount++;
            }

            // The number of columns equals the number of children present at initialization.
            // Children added later get no column of their own.
            for (int i = 0; i < childsCount; i++)
            {
                var column = new ColumnDefinition();

                var b = new MultiBinding()
                {
                    Converter = LimiterCardToGridWidthMultiConverter.Default,
                    Bindings =
                    {
                        new Binding() { Source = i, Mode = BindingMode.OneTime } //This is encapsulated inside the converter to refer to which column this ColumnDefinition represents
                    }
                };

                foreach (var elementBinding in listOfBindings)
                    b.Bindings.Add(elementBinding);

                // The binding is set before the column is added, so the width is already bound
                // when the grid first measures it.
                System.Windows.Data.BindingOperations.SetBinding(column, ColumnDefinition.WidthProperty, b);
                LimitersGrid.ColumnDefinitions.Add(column);
            }
        }
        #endregion Controls
    }
}
