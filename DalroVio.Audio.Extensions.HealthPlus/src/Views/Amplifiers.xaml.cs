/*
 * Code-behind for the amplifiers grid, linking the grid, three pie charts and mouse actions to the
 * view model in DataContext. The constructor registers a numeric filter-row renderer. On Loaded,
 * the view subscribes to data refreshes, hands the columns to the view model for sorting and makes
 * each chart toggle the filter of the clicked slice. Every handler returns silently when
 * DataContext or sender is not the expected type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Syncfusion.UI.Xaml.Grid;
using DalroVio.Audio.Controls.Renderer;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels;
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.TextBlock;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Controls.Charting.PieChart.PieChart;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
    using AmplifiersViewModel = DalroVio.Audio.Extensions.HealthPlus.ViewModels.Amplifiers;

    /// <summary>
    /// Interaction logic for Amplifiers.xaml
    /// </summary>
    public partial class Amplifiers : UserControl
    {
        #region Costruttori

        public Amplifiers()
        {
            InitializeComponent();

            // Needs SDataGrid, which InitializeComponent creates, so it must come after that call.
            addFilterRenderer();

            Loaded += Amplifiers_Loaded;
        }

        #endregion

        #region Metodi privati

        private void Amplifiers_Loaded(object sender, RoutedEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            AmplifiersViewModel context = DataContext as AmplifiersViewModel;
            if (context == null)
            {
                return;
            }

            // Removing before adding keeps a single subscription when Loaded fires again after the
            // control re-enters the visual tree.
            context.DataRefreshed -= context_DataRefreshed;
            context.DataRefreshed += context_DataRefreshed;

            context.InitializeSortColumn(SDataGrid.Columns);

            // Each click on a slice flips FilterActive on that slice's data, switching its filter
            // on and off.
            ChartReady.OnPieChartClick = (x) => { x.FilterActive = !x.FilterActive; };
            ChartTemperature.OnPieChartClick = (x) => { x.FilterActive = !x.FilterActive; };
            ChartFirmware.OnPieChartClick = (x) => { x.FilterActive = !x.FilterActive; };
        }

        private void context_DataRefreshed(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread, and the grid view must be touched on the
            // dispatcher, where the filter is re-applied to the refreshed data.
            Execute.OnUIThread(() => { SDataGrid.View.RefreshFilter(); });
        }

        private void showAmpliDetails(object sender, MouseButtonEventArgs e)
        {
            AmplifiersViewModel context = DataContext as AmplifiersViewModel;
            if (context == null)
                return;

            var currText = sender as TextBlock;
            if (currText == null)
                return;

            // The row item is matched by reference against the clicked TextBlock's DataContext; no
            // match or no RemoteableEntity ends the handler.
            var entity = context.AmplifierItems.FirstOrDefault(x => x == currText.DataContext)?.RemoteableEntity;

            if (entity == null)
                return;

            context.SelectEntityInWorkspace(entity);
        }

        private void ToggleTemperatureMeasure_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AmplifiersViewModel context = DataContext as AmplifiersViewModel;
            if (context == null)
                return;

            var contentControl = sender as ContentControl;
            if (contentControl == null)
                return;

            var wrap = contentControl.DataContext as Models.AmplifierWrapper;

            // The toggle runs on a thread-pool task, so the click handler does not wait for it.
            Task.Factory.StartNew(() => { context.ToggleTemperatureMeasurement(wrap); });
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

            // Sorts by the secondary text attached to the column through DinamicTextBlock, and
            // only when DataContext is a HealthPlusModel.
            context.SortColumn(DinamicTextBlock.GetSecondaryText(cell.Column));
        }

        private void addFilterRenderer()
        {
            SDataGrid.FilterRowCellRenderers.Add("AdvancedNumeric", new AdvancedNumericFilterRowRenderer());
        }

        #endregion
    }
}
