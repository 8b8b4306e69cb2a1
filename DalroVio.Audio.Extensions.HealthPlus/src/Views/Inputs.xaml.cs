/*
 * Code-behind for the inputs grid, linking the grid, two pie charts and mouse actions to the view
 * model in DataContext. The constructor registers a numeric filter-row renderer. On Loaded, the
 * view subscribes to data refreshes, passes the columns for sorting and makes each chart slice
 * toggle its filter. Row clicks select an input's entity in the workspace, toggle level
 * measurement or switch an input between ignored and active. Header clicks sort.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Syncfusion.UI.Xaml.Grid;

using DalroVio.Audio.Controls.Renderer;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels;
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.TextBlock;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Controls.Charting.PieChart.PieChart;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
    using InputsViewModel = DalroVio.Audio.Extensions.HealthPlus.ViewModels.Inputs;

    /// <summary>
    /// Interaction logic for Inputs.xaml
    /// </summary>
    public partial class Inputs : UserControl
    {

        #region Costruttori

        public Inputs()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates SDataGrid.
            addFilterRenderer();

            Loaded += Inputs_Loaded;
        }

        #endregion

        #region Metodi privati

        private void Inputs_Loaded(object sender, RoutedEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            InputsViewModel context = DataContext as InputsViewModel;
            if (context == null)
            {
                return;
            }

            // Removing before adding prevents a duplicate subscription when Loaded fires again.
            context.DataRefreshed -= context_DataRefreshed;
            context.DataRefreshed += context_DataRefreshed;

            context.InitializeSortColumn(SDataGrid.Columns);

            // Clicking a slice flips FilterActive on that slice's data.
            ChartActive.OnPieChartClick = (x) => { x.FilterActive = !x.FilterActive; };
            ChartPassive.OnPieChartClick = (x) => { x.FilterActive = !x.FilterActive; };
        }

        private void context_DataRefreshed(object sender, EventArgs e)
        {
            // The event may come from another thread; the grid view is refreshed on the
            // dispatcher.
            Execute.OnUIThread(() => { SDataGrid.View.RefreshFilter(); });
        }

        private void showAmpliDetails(object sender, MouseButtonEventArgs e)
        {
            InputsViewModel context = DataContext as InputsViewModel;
            if (context == null)
                return;

            var currText = sender as TextBlock;
            if (currText == null)
                return;

            // Matches the input whose Name equals the clicked text; with duplicate names, the
            // first in enumeration order wins, and no match or no Entity ends the handler.
            var entity = context.InputItems.Values.FirstOrDefault(x => x.Name == currText.Text)?.Entity;

            if (entity == null)
                return;

            context.SelectEntityInWorkspace(entity);
        }
        private void ToggleLevelToMeausurment_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InputsViewModel context = DataContext as InputsViewModel;
            if (context == null)
                return;

            var contentControl = sender as ContentControl;
            if (contentControl == null)
                return;

            // Runs synchronously on the UI thread, passing the row item as an InputItem, or null
            // if the row holds another type.
            context.ToggleLevelMeasurement(contentControl.DataContext as InputItem);
        }

        private void ToggleIgnore_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is InputsViewModel))
                return;

            var contentControl = sender as ContentControl;
            if (contentControl == null)
                return;

            var wrap = contentControl.DataContext as InputItem;
            if (wrap == null)
                return;

            // Ignored becomes Active, and any other status becomes Ignored; Details are cleared in
            // both directions.
            wrap.Status = wrap.Status == InputItemStatus.Ignored ? InputItemStatus.Active : InputItemStatus.Ignored;
            wrap.Details = string.Empty;
        }

        private void Header_OnSortColumn(object sender, MouseButtonEventArgs e)
        {
            HealthPlusModel context = DataContext as HealthPlusModel;
            if (context == null)
            {
                return;
            }

            GridHeaderCellControl cell = sender as GridHeaderCellControl;
            if (cell == null)
            {
                return;
            }

            // Sorts by the column's DinamicTextBlock secondary text, and only when DataContext is
            // a HealthPlusModel.
            context.SortColumn(DinamicTextBlock.GetSecondaryText(cell.Column));
        }
        private void addFilterRenderer()
        {
            // Columns that request the "AdvancedNumeric" filter-row renderer key use this
            // renderer.
            SDataGrid.FilterRowCellRenderers.Add("AdvancedNumeric", new AdvancedNumericFilterRowRenderer());
        }
        #endregion
    }
}
