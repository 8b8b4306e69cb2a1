/*
 * Code-behind for a WPF view that shows mains amplifier data in a Syncfusion grid and passes mouse
 * actions on to its view model. The constructor registers a custom filter row renderer. On load,
 * it subscribes to the view model's refresh event so the grid re-applies its filter on the UI
 * thread, and it lets the view model set up sorting from the grid's columns. Cell click handlers
 * get both the MainsViewModel and the clicked row's MainsAmplifierData through one shared helper.
 * They then ask the view model to select an entity or toggle a measurement.
 */
#region using directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels;
using DalroVio.Audio.Controls.Renderer;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.TextBlock;
using Syncfusion.UI.Xaml.Grid;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
    public partial class MainsView : UserControl
    {
        #region Constructors and destructors

        public MainsView()
        {
            InitializeComponent();
            // This runs after InitializeComponent because MainsDataGrid is only assigned once the
            // XAML has been loaded.
            addFilterRenderer();
            Loaded += MainsView_Loaded;
        }

        private void MainsView_Loaded(object sender, RoutedEventArgs e)
        {
            MainsViewModel context = DataContext as MainsViewModel;

            if (context == null)
                return;

            // Removing the handler before adding it keeps a single subscription when Loaded fires
            // more than once, for example after the view is taken out of the visual tree and put
            // back.
            context.DataRefreshed -= context_DataRefreshed;
            context.DataRefreshed += context_DataRefreshed;
            context.InitializeSortColumn(MainsDataGrid.Columns);
        }

        private void context_DataRefreshed(object sender, System.EventArgs e)
        {
            // RefreshFilter touches the grid, so it is sent to the UI thread through
            // Caliburn.Micro in case the event is raised from another thread.
            Execute.OnUIThread(() => MainsDataGrid.View.RefreshFilter(false));
        }

        private void showAmpliInWorkspace(object sender, MouseButtonEventArgs e)
        {
            MainsViewModel context;
            MainsAmplifierData amplifierData;

            if (!tryExtractMainsAmplifierData(sender as FrameworkElement, out context, out amplifierData))
                return;
            context.SelectEntityInWorkspace(amplifierData.Entity);
        }

        private void showRackInWorkspace(object sender, MouseButtonEventArgs e)
        {
            MainsViewModel context;
            MainsAmplifierData amplifierData;

            if (!tryExtractMainsAmplifierData(sender as FrameworkElement, out context, out amplifierData))
                return;
            // Amplifiers without a rack are ignored, so a click never passes null to
            // SelectEntityInWorkspace.
            if (amplifierData.Rack == null)
                return;
            context.SelectEntityInWorkspace(amplifierData.Rack);
        }

        #endregion

        
        private void TogglePhaseToMeausurment_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainsViewModel context;
            MainsAmplifierData amplifierData;

            if (!tryExtractMainsAmplifierData(sender as FrameworkElement, out context, out amplifierData))
                return;
            context.TogglePhaseMeasurement(amplifierData);
        }

        private void ToggleVoltageToMeausurment_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainsViewModel context;
            MainsAmplifierData amplifierData;

            if (!tryExtractMainsAmplifierData(sender as FrameworkElement, out context, out amplifierData))
                return;
            context.ToggleVoltageMeasurement(amplifierData);
        }

        private void ToggleCurrentToMeausurment_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainsViewModel context;
            MainsAmplifierData amplifierData;

            if (!tryExtractMainsAmplifierData(sender as FrameworkElement, out context, out amplifierData))
                return;
            context.ToggleCurrentMeasurement(amplifierData);
        }

        private void TogglePowerToMeausurment_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainsViewModel context;
            MainsAmplifierData amplifierData;

            if (!tryExtractMainsAmplifierData(sender as FrameworkElement, out context, out amplifierData))
                return;
            context.TogglePowerMeasurement(amplifierData);
        }

        private void Header_OnSortColumn(object sender, MouseButtonEventArgs e)
        {
            // Sorting goes through HealthPlusModel rather than MainsViewModel, and any other data
            // context makes the click do nothing.
            HealthPlusModel context = DataContext as HealthPlusModel;
            if (context == null)
                return;

            GridHeaderCellControl headerCell = sender as GridHeaderCellControl;
            if (headerCell == null)
                return;

            // The sort key is the column's DinamicTextBlock secondary text, not the visible
            // header.
            context.SortColumn(DinamicTextBlock.GetSecondaryText(headerCell.Column));
        }

        private void addFilterRenderer()
        {
            MainsDataGrid.FilterRowCellRenderers.Add("AdvancedNumeric", new AdvancedNumericFilterRowRenderer());
        }

        private bool tryExtractMainsAmplifierData(FrameworkElement control, out MainsViewModel context, out MainsAmplifierData amplifierData)
        {
            context = DataContext as MainsViewModel;
            // Both out values are set on every path. A false result means there is no
            // MainsViewModel, the sender is not a FrameworkElement, or the row data is not
            // MainsAmplifierData.
            if ((context == null) || (control == null))
            {
                amplifierData = null;
                return false;
            }

            // The sender's DataContext is taken as the row record, which is how each handler knows
            // which amplifier was clicked.
            amplifierData = control.DataContext as MainsAmplifierData;
            return amplifierData != null;
        }
    }
}
