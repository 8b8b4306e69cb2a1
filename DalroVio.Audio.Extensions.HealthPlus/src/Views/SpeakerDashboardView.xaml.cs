/*
 * Code-behind for the speaker dashboard. It wires a Syncfusion data grid and three pie charts to a
 * SpeakerDashboardViewModel taken from DataContext. The constructor registers a custom filter-row
 * renderer and leaves view-model wiring to Loaded, when the inherited DataContext is available.
 * Mouse handlers turn clicked text or cells into view-model calls: selecting amplifier or speaker
 * entities in the workspace, toggling impedance or headroom measurement per row, and sorting by a
 * header's secondary text. Most handlers return quietly when the DataContext or sender is not the
 * expected type.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views {
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Caliburn.Micro;
    using DalroVio.Audio.Controls.Renderer;
    using DalroVio.Audio.Entities;
    using DalroVio.Audio.Extensions.HealthPlus.Models;
    using DalroVio.Audio.Extensions.HealthPlus.ViewModels;
    using DalroVio.Audio.Windows;
    using DalroVio.Controls;
    using DalroVio.Controls.AttachedProperties.TextBlock;
    using DalroVio.Controls.Charting;
    using Syncfusion.UI.Xaml.Grid;

    /// <summary>Interaction logic for SpeakerDashboardView.xaml.</summary>
    public partial class SpeakerDashboardView : UserControl {

        #region constructors
        public SpeakerDashboardView() {
            this.InitializeComponent();
            // This call must follow InitializeComponent, because SDataGrid is created by the
            // markup.
            this.addFilterRenderer();
            this.Loaded += this.SpeakerDashboardView_Loaded;
        }


        #endregion


        #region event handlers
        void SpeakerDashboardView_Loaded(object sender, RoutedEventArgs e)
        {
            var context = this.DataContext as SpeakerDashboardViewModel;
            if (context is null)
                return;

            // Removing the handler before adding it keeps exactly one subscription, since Loaded
            // can fire again each time the view re-enters the visual tree.
            context.DataRefreshed -= this.context_DataRefreshed;
            context.DataRefreshed += this.context_DataRefreshed;
            
            // Hands the grid's column collection to the view model so it can set up its sort state
            // from the actual columns.
            context.InitializeSortColumn(this.SDataGrid.Columns);
            
            // Clicking a pie slice flips FilterActive on the item passed to the callback; the same
            // toggle is used for all three charts.
            this.ChartActive.OnPieChartClick = (x) => x.FilterActive = !x.FilterActive;
            this.ChartHeadroom.OnPieChartClick = (x) => x.FilterActive = !x.FilterActive;
            this.ChartImpedance.OnPieChartClick = (x) => x.FilterActive = !x.FilterActive;

        }

        private void context_DataRefreshed(object sender, EventArgs e)
        {
            // DataRefreshed may be raised off the UI thread, so the grid filter refresh is
            // marshalled through Caliburn.Micro's Execute.OnUIThread before it touches the grid
            // view.
            Execute.OnUIThread(() => this.SDataGrid.View.RefreshFilter(false));
        }

        private void showAmpliDetails(object sender, MouseButtonEventArgs e)
        {

            var context = this.DataContext as SpeakerDashboardViewModel;
            if (context is null)
                return;

            var txt = sender as TextBlock;
            if (txt is null)
                return;

            // Matches on the amplifier name shown in the clicked text. When several speakers share
            // that amplifier, the first match's AmpEntity is used, and no match ends the handler.
            var entity = context.SpeakersInformationList.FirstOrDefault(x=>x.AmpLinkedTo==txt.Text)?.AmpEntity;

            if (entity is null)
                return;

            context.SelectEntityInWorkspace(entity);
        }


        private void showSpkDetails(object sender, MouseButtonEventArgs e)
        {
            var context = this.DataContext as SpeakerDashboardViewModel;
            if (context is null)
                return;

            var txt = sender as TextBlock;
            if (txt is null)
                return;


            // Looks up the speaker whose entity name equals the clicked text and passes its
            // entity, or null when none matches, to the view model.
            var entity = context.SpeakersInformationList.FirstOrDefault(x => x.Entity.Name == txt.Text)?.Entity;
            context.SelectEntityInWorkspace(entity);
        }


        private void ToggleImpedanceToMeausurment_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var context = this.DataContext as SpeakerDashboardViewModel;
            if (context is null)
                return;

            var ctl = sender as ContentControl;
            if (ctl is null)
                return;

            // The row's SpeakersItem comes from the clicked control's own DataContext; a control
            // bound to anything else passes null to the view model.
            var diagnosable = ctl.DataContext as SpeakersItem;
            context.ToggleImpedanceMeasurement(diagnosable);
        }

        private void ToggleHeadroomToMeausurment_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var context = this.DataContext as SpeakerDashboardViewModel;
            if (context is null)
                return;

            var ctl = sender as ContentControl;
            if (ctl is null)
                return;

            var diagnosable = ctl.DataContext as SpeakersItem;

            context.ToggleHeadroomMeasurement(diagnosable);
        }


        private void Header_OnSortColumn(object sender, MouseButtonEventArgs e)
        {


            // Unlike the other handlers, this one expects a HealthPlusModel as DataContext and
            // returns otherwise.
            var context = this.DataContext as HealthPlusModel;
            if (context is null)
                return;
            var header = sender as GridHeaderCellControl;
            if (header is null)
                return;

            // The sort key is the column's DinamicTextBlock secondary text attached value, not its
            // header text or mapping name.
            context.SortColumn(DinamicTextBlock.GetSecondaryText(header.Column));

        }


        #endregion

        #region methods
        private void addFilterRenderer()
        {
            // Registered under the key "AdvancedNumeric", which grid columns name to use this
            // renderer in their filter row cells.
            this.SDataGrid.FilterRowCellRenderers.Add("AdvancedNumeric", new AdvancedNumericFilterRowRenderer());
        }
        #endregion
    } //class
} //ns
