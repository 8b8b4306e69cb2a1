/*
 * Code-behind for the operator designer surface: it wires drag and drop from the toolbox to the
 * designer, and keeps a subscription to the reset event of the audio system behind whichever view
 * model is the DataContext. New tools go into the view model's DesignerBoxEntities collection, and
 * a tool whose model needs a note gets a linked note tool. GenerateLeft and GenerateTop give a
 * placement from the last drag position while a drag is over the control, and from stepping
 * counters otherwise. A toggle button switches between edit and run mode by showing or hiding the
 * tool column. Selection, delete and copy are passed on to the view model.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.OperatorView.Commands;
using DalroVio.Audio.Extensions.OperatorView.Controls;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Designer;
using DalroVio.Windows;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MouseEventHandler = System.Windows.Input.MouseEventHandler;
using UserControl = System.Windows.Controls.UserControl;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    public partial class OperatorView : UserControl
    {
        /// <summary>
        /// Placement counters stepped by GenerateLeft and GenerateTop when no drag position
        /// applies; they are zeroed when the audio system resets.
        /// </summary>
        int m_CounterLeft;
        int m_CounterTop;
        /// <summary>
        /// Set by OnDragEnter and cleared by OnDrop or OnDragLeave; the drag position is used for
        /// placement only while it is true.
        /// </summary>
        bool m_IsDropInProgress;
        /// <summary>
        /// Width saved when the tool column is hidden. Its default GridLength is Auto, so showing
        /// the column before any hide leaves the columns unchanged.
        /// </summary>
        private GridLength m_oldGridWidth;
        public OperatorView()
        {
            InitializeComponent();
            ToolsManager.SetManager(designerBoxEntities, ToolsManager.Default);
            // Tools are dragged from the toolbox and dropped on the designer.
            DragDropManager.SetDragSourceAdvisor(toolBox, new DalroVio.Audio.Extensions.OperatorView.Views.DragDrop.OperatorDragSourceAdvisor());
            DragDropManager.SetDropTargetAdvisor(designerBoxEntities, new DalroVio.Audio.Extensions.OperatorView.Views.DragDrop.EntitiesDropTargetAdvisor());

            // Follows DataContext changes so the reset subscription always belongs to the current
            // view model's audio system.
            DataContextChanged += OnDataContextChanged;
            Loaded += OperatorView_Loaded;
            designerBoxEntities.ItemDragEnd += DesignerBoxEntitiesOnItemDragEnd;
            // Right-clicking focuses the designer, which keeps keyboard focus inside this control,
            // where bubbling KeyDown reaches OnKeyDown.
            designerBoxEntities.PreviewMouseRightButtonDown += designerBoxEntities_PreviewMouseRightButtonDown;
        }

        private void OperatorView_Loaded(object sender, RoutedEventArgs e)
        {
            // An unchecked mode toggle means run mode, so the tool column starts hidden.
            UpdateGrid(!ModeToggleButton.IsChecked.GetValueOrDefault());
        }


        private void designerBoxEntities_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            designerBoxEntities.Focus();
        }

        private void DesignerBoxEntitiesOnItemDragEnd(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = routedEventArgs.OriginalSource as DesignerBoxItem;
            if (item == null)
                return;

            if (!(item.Content is ImageTool))
                return;

            // After a drag, image tools go to ZIndex -1, which keeps them behind the other items.
            item.SetValue(Panel.ZIndexProperty, -1);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the context is a view model, its Parent and AudioHost are dereferenced without
            // checks. Only a non-view-model context yields null here.
            var oldAudioSystem = (e.OldValue as ViewModels.OperatorView)?.Parent.AudioHost.AudioSystem;
            var newAudioSystem = (e.NewValue as ViewModels.OperatorView)?.Parent.AudioHost.AudioSystem;
            if (oldAudioSystem != null) oldAudioSystem.Resetted -= OnResetted;
            if (newAudioSystem != null) newAudioSystem.Resetted += OnResetted;
        }

        private void OnResetted(object sender, AudioSystemResettedEventArgs args)
        {
            // Resets the zoom, the placement counters and the canvas's manual bounds, so the next
            // tool placed without a drag lands at 10,10.
            void ThreadStart()
            {
                designerBoxEntities.Zoom = 1.0;
                var canvas = VisualTreeHelper.FindChild<DesignerCanvas>(designerBoxEntities);
                m_CounterLeft = 0;
                m_CounterTop = 0;
                canvas?.ResetManualBounds();
            }


            // Resetted may be raised off the UI thread. These steps touch UI elements, so they are
            // run synchronously on the dispatcher thread.
            if (Dispatcher.Thread != Thread.CurrentThread)
                Dispatcher.Invoke(ThreadStart, DispatcherPriority.Normal);
            else
                ThreadStart();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;

            // Delete or Cancel removes the view model's selected items, unless an inner element
            // already handled the key.
            if (e.Key == Key.Delete || e.Key == Key.Cancel)
            {
                var model = DataContext as ViewModels.OperatorView;
                if (model == null) return;
                model.RemoveSelectedItems();
                e.Handled = true;
            }
        }


        private void AddCustomTool_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var thisIsActive = UICommands.IsCurrentlyActive(this);
            var type = e.Parameter as Type;
            // A direct cast, so DataContext must be the view model here. With no current mode,
            // CanExecute keeps its default of false and the event is left unhandled to route on.
            if (((ViewModels.OperatorView) DataContext).CurrentMode == null) return;
            e.CanExecute = type != null && thisIsActive && ((ViewModels.OperatorView) DataContext).CurrentMode.CanAddTools;
            e.Handled = true;
        }
        

        private void AddCustomTool_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // CreateNew returns a pair: Item1 is added to the designer and Item2 is the tool's
            // model.
            var tool = CustomToolsFactory.CreateNew((Type)e.Parameter);
            var designer = tool.Item1;
            var master = tool.Item2;
            AddDesignerItem(designer);
            // A master that needs a note gets a second designer item holding a NoteTool, and the
            // two models are linked in both directions.
            if (master is IHaveNoteSlave masterTool)
            {
                var noteTool = CustomToolsFactory.CreateNew(typeof(ViewModels.NoteTool));
                var noteDesigner = noteTool.Item1;
                var odegNoteTool = noteTool.Item2;
                AddDesignerItem(noteDesigner);

                var workingNotedTool = (ViewModels.NoteTool) odegNoteTool;

                masterTool.SetNoteTool(workingNotedTool);
                workingNotedTool.SetMasterTool((GenericTool) masterTool);
            }
        }

        private void AddDesignerItem(object item)
        {
            var viewModel = DataContext as ViewModels.OperatorView;
            // Without a view model as DataContext the item is silently dropped.
            if (viewModel == null) return;
            viewModel.DesignerBoxEntities.Add(item);
        }


        /// <summary>
        /// During a drag with the last position strictly inside the canvas, returns that Y.
        /// Otherwise it increments its own counter, so after a reset the third such call returns
        /// 30.
        /// </summary>
        public double GenerateTop()
        {
            var canvas = VisualTreeHelper.FindChild<DesignerCanvas>(this);

            if (canvas != null && DragDropManager.TryGetLastDragPosition(canvas, out var position))
            {
                var isInBounds = position.X < canvas.ActualWidth &&
                                 position.Y < canvas.ActualHeight &&
                                 position.X > 0 &&
                                 position.Y > 0;
                if (m_IsDropInProgress && isInBounds)
                    return position.Y;
            }

            m_CounterTop++;

            return m_CounterTop*10;
        }

        /// <summary>
        /// Mirror of GenerateTop for X. Its counter advances independently, so mixed calls can give
        /// different left and top steps.
        /// </summary>
        public double GenerateLeft()
        {
            var canvas = VisualTreeHelper.FindChild<DesignerCanvas>(this);

            if (canvas != null && DragDropManager.TryGetLastDragPosition(canvas, out var position))
            {
                var isInBounds = position.X < canvas.ActualWidth &&
                                 position.Y < canvas.ActualHeight &&
                                 position.X > 0 &&
                                 position.Y > 0;

                if (m_IsDropInProgress && isInBounds)
                    return position.X;
            }

            m_CounterLeft++;

            return m_CounterLeft*10;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            // Drop bubbles up from the designer, so drop handling inside it still sees the flag
            // set. It is cleared once the event reaches this control.
            m_IsDropInProgress = false;
            base.OnDrop(e);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            m_IsDropInProgress = true;
            base.OnDragEnter(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            m_IsDropInProgress = false;
            base.OnDragLeave(e);
        }

        /// <summary>
        /// Hiding saves the current tool width and collapses both the tool column and the splitter
        /// column. Showing restores the saved width with a 3-pixel splitter, but only once a width
        /// has been saved.
        /// </summary>
        public void UpdateGrid(bool hide)
        {
            if (hide)
            {
                // Skipping a zero width keeps a second hide from overwriting the saved width with
                // 0.
                if (toolColumn.Width != new GridLength(0.0))
                    m_oldGridWidth = toolColumn.Width;
                toolColumn.Width = new GridLength(0.0);
                gridSplitColumn.Width = new GridLength(0.0);
            }
            else if (!m_oldGridWidth.IsAuto)
            {
                toolColumn.Width = m_oldGridWidth;
                gridSplitColumn.Width = new GridLength(3.0);
            }
        }       

        private void ModeToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Checked is edit mode: the tools are shown before the view model switches.
            UpdateGrid(false);
            (DataContext as ViewModels.OperatorView)?.ToggleEditMode();
        }

        private void ModeToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecked is run mode: the tools are hidden.
            UpdateGrid(true);
            (DataContext as ViewModels.OperatorView)?.ToggleRunMode();
        }

        /// <summary>
        /// Hands the selection to the view model and shows the properties the selected tools share.
        /// </summary>
        private void designerBoxEntities_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var model = DataContext as ViewModels.OperatorView;
            // SelectionChanged bubbles: lists inside the tools are not the designer's selection.
            if (model == null || e.OriginalSource != designerBoxEntities) return;
            // Replaces the view model's selection with the designer's current one, rather than
            // applying the added and removed deltas.
            model.SelectedDesignerBoxEntities.Clear();
            model.SelectedDesignerBoxEntities.AddRange(designerBoxEntities.SelectedItems.Cast<object>());
            model.OnSelectedItem(sender, e);
            // Shows a combined property editor for the selected tools, or nothing when none are
            // selected.
            toolProperties.Content = model.SelectedTools.Count > 0 ? CommonToolsPropertiesFactory.PrepareToolProperties(model.SelectedTools) : null;
        }

        private void CanCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            var model = DataContext as ViewModels.OperatorView;
            e.CanExecute = model != null && model.IsSelected;
            e.Handled = true;
        }

        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            var model = DataContext as ViewModels.OperatorView;
            // Copies the command parameter, not the selection itself.
            if (e.Parameter != null && model != null)
                model.CopyInClipboard(e.Parameter);
            e.Handled = true;
        }

        private void CanPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            var model = DataContext as ViewModels.OperatorView;
            // Paste is offered under the same condition as copy.
            e.CanExecute = model != null && model.IsSelected;
            e.Handled = true;
            e.Handled = true;
        }

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }
    }
}
