/*
 * Code-behind for a routing view that lets the user move speaker presets from a library grid onto
 * output ways by double-click or by drag-and-drop, and filters which library rows are shown.
 * Double-clicking a row prepares an import in the view model, then shows an overlay and disables
 * the main area. Dragging a row starts a copy drag. Entering a way item sets the view model's
 * SnapToWay, leaving resets it, and dropping converts the selected row and imports from that snap
 * target. m_isDragging is shared by the mouse and drop handlers. It stops a second drag from
 * starting while the button stays pressed. Every handler casts DataContext to
 * InternalRoutingViewModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Audio.Models.Torvaza.Resources;
using DalroVio.Audio.Models.Torvaza.ViewModels;
using DalroVio.Controls.Decorators;
using DalroVio.Windows.Input;
using DataRow = Xceed.Wpf.DataGrid.DataRow;

namespace DalroVio.Audio.Models.Torvaza.Views
{
    public partial class InternalRoutingView : UserControl
    {
        /// <summary>
        /// Set when a drag starts so later mouse moves don't start another; cleared by a mouse-down
        /// on a row, by a drop on a way, or when starting the drag throws.
        /// </summary>
        private bool m_isDragging;
        private static readonly Dictionary<string, IList> m_filters = new Dictionary<string, IList>();

        public InternalRoutingView()
        {
            InitializeComponent();
            // Removing before adding means each handler ends up attached exactly once.
            Loaded -= InternalRoutingView_Loaded;
            Unloaded -= InternalRoutingView_Unloaded;
            Loaded += InternalRoutingView_Loaded;
            Unloaded += InternalRoutingView_Unloaded;
            
            speakerLibraryGrid.ItemsSourceChangeCompleted += speakerLibraryGrid_ItemsSourceChangeCompleted;
        }

        private void InternalRoutingView_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching then reattaching on every Loaded keeps a single subscription even when the
            // control is loaded more than once.
            speakerLibraryGrid.ItemsSourceChangeCompleted -= speakerLibraryGrid_ItemsSourceChangeCompleted;
            speakerLibraryGrid.ItemsSourceChangeCompleted += speakerLibraryGrid_ItemsSourceChangeCompleted;
        }

        #region Speakers Library Events

        /// <summary>
        /// Each DataContext change reloads the actual configuration into the view model's temporary
        /// copy.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var vm = (InternalRoutingViewModel)DataContext;
            vm.LoadActualConfigToTemp();
            
        }

        private void OnSpeakerLibraryRowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
            // Steps run in order: prepare the import, style and show the overlay, then disable the
            // element named "internalRoutingMainOverlay". An exception skips the remaining steps
            // and is swallowed.
            try
            {
                var vm = (InternalRoutingViewModel) DataContext;
                vm.ImportSpeakerStatusFromManagerPreparation();
               
                Overlay.SetAdornerStyle(this, OverlayStyles.STYLE_SpeakerPresetManagerOverlay as Style);
                Overlay.ShowOverlay.Execute(null, this);
                Disabler.Disable.Execute("internalRoutingMainOverlay", this);
            }
            catch
            {

            }
            
        }

        /// <summary>
        /// A drag starts only when none is active, the sender is a grid DataRow and the left button
        /// is down.
        /// </summary>
        private void OnSpeakerLibraryRowMouseMove(object sender, MouseEventArgs e)
        {
            if (m_isDragging)
            {
                return;
            }

            var row = sender as DataRow;

            if (row == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

             try
            {
                m_isDragging = true;
                // Invoke runs dragDropRow synchronously on the UI dispatcher, and DoDragDrop
                // blocks until the drop or cancel. The flag therefore stays set until a mouse-down
                // or drop clears it.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ParameterizedThreadStart(dragDropRow), row);
            }
            catch (Exception)
            {
                m_isDragging = false;
            }
        }

        /// <summary>
        /// Drag payload is the row's ToString text with the Copy effect; non-DataRow arguments
        /// start no drag.
        /// </summary>
        private void dragDropRow(object row)
        {
            DataRow _row = row as DataRow;
            
            if (_row != null)
            {
                
                DragDrop.DoDragDrop(_row, _row.ToString(), DragDropEffects.Copy);
            }
            
           

        }

        /// <summary>
        /// Clearing the flag on a press lets the next mouse move with the button held begin a new
        /// drag.
        /// </summary>
        private void OnSpeakerLibraryRowMouseDown(object sender, MouseEventArgs e)
        {
            m_isDragging = false;
        }

        #endregion

        #region Drag & Drop Events

        private void OnWayDragEnter(object sender, DragEventArgs e)
        {
            // Items that are not ListBoxItems holding a WayInfo leave SnapToWay unchanged.
            var listBoxItem = sender as ListBoxItem;

            if (listBoxItem == null)
            {
                return;
            }

            var wayInfo = listBoxItem.Content as InternalRoutingViewModel.WayInfo;

            if (wayInfo == null)
            {
                return;
            }

            var dataContext = (InternalRoutingViewModel)DataContext;

            var wayIndex = wayInfo.Index;

            // A way right after a bridged way snaps to the bridged one. For example, entering way
            // 3 when Ways[2].IsBridged sets SnapToWay to 2.
            if (wayIndex > 0 && dataContext.Ways[wayIndex - 1].IsBridged)
            {
                wayIndex--;
            }

            dataContext.SnapToWay = wayIndex;
        }

        private void OnWayDragLeave(object sender, DragEventArgs e)
        {
            var dataContext = (InternalRoutingViewModel)DataContext;

            // -1 clears the snap target so no way is marked while nothing is over it.
            dataContext.SnapToWay = -1;
        }

        private void OnWayDrop(object sender, DragEventArgs e)
        {
            // Cleared here so a move after the drop can start a new drag.
            m_isDragging = false;

            var dataContext = (InternalRoutingViewModel)DataContext;

            // The wait cursor stays up while the selected row is converted and then imported into
            // the snapped way.
            using (new CursorHandler(Cursors.Wait))
            {
                dataContext.ConvertSelectedRowDictionaryToEntity();
                dataContext.ImportSpeakerStatusFromSnap();
            }
        }
        #endregion

        /// <summary>
        /// Rows start accepted and each active filter can only reject, so all active filters must
        /// pass. Items that are not DataRowView are always accepted.
        /// </summary>
        private void FilterSpeakersLibrary(object sender, FilterEventArgs e)
        {
            // data row
            DataRowView row = e.Item as DataRowView;

            // default value
            bool result = true;

            if (row != null)
            {
                // filter IsSnappable
                bool? isSnappable = row["IsSnappable"] as bool?;
                // Applies only when the cell holds a bool and ShowOnlySnappable is on; then
                // non-snappable rows are hidden.
                if (isSnappable.HasValue && InternalRoutingViewModel.SpeakerLibraryFilters.ShowOnlySnappable)
                {
                    result = result && isSnappable.Value;
                }

                // filter Brand
                string brand = row["Brand"] as string;
                // Text filters are case-insensitive prefix matches, active only when non-empty.
                // For example, BrandFilter "ab" accepts "Abc" but rejects "Xab".
                if (!String.IsNullOrEmpty(InternalRoutingViewModel.SpeakerLibraryFilters.BrandFilter))
                {
                    result = result && brand.StartsWith(InternalRoutingViewModel.SpeakerLibraryFilters.BrandFilter,
                        StringComparison.OrdinalIgnoreCase);
                }

                // filter Family
                string family = row["Family"] as string;
                if (!String.IsNullOrEmpty(InternalRoutingViewModel.SpeakerLibraryFilters.FamilyFilter))
                {
                    result = result && family.StartsWith(InternalRoutingViewModel.SpeakerLibraryFilters.FamilyFilter,
                        StringComparison.OrdinalIgnoreCase);
                }

                // filter Model
                string model = row["Model"] as string;
                if (!String.IsNullOrEmpty(InternalRoutingViewModel.SpeakerLibraryFilters.ModelFilter))
                {
                    result = result && model.StartsWith(InternalRoutingViewModel.SpeakerLibraryFilters.ModelFilter,
                        StringComparison.OrdinalIgnoreCase);
                }


                // filter Application
                string app = row["Application"] as string;
                if (!String.IsNullOrEmpty(InternalRoutingViewModel.SpeakerLibraryFilters.ApplicationFilter))
                {
                    result = result && app.StartsWith(InternalRoutingViewModel.SpeakerLibraryFilters.ApplicationFilter,
                                                      StringComparison.OrdinalIgnoreCase);
                }

                // filter Ways Num
                int? wayCount = row["WaysNum"] as int?;
                // Active only when the filter is above 0 and the cell holds an int. For example,
                // filter 2 rejects a row with WaysNum 3.
                if (wayCount.HasValue && InternalRoutingViewModel.SpeakerLibraryFilters.WaysNumberFilter > 0)
                {
                    result = result &&
                             (wayCount == InternalRoutingViewModel.SpeakerLibraryFilters.WaysNumberFilter);
                }
            }

            e.Accepted = result;
        }
    }
}
