using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Action = Caliburn.Micro.Action;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InputMatrixView.xaml
    /// </summary>
    public partial class InputMatrixView : UserControl
    {
        public InputMatrixView()
        {
            this.InitializeComponent();

            this.UniformGridKnobContainerBorder.MouseDown += this.UniformGridKnobContainerBorder_MouseDown;
            this.ScrollViewerInputMatrixView.MouseDown += this.ScrollViewerInputMatrixView_MouseDown;
            this.ScrollViewerInputMatrixView.PreviewMouseDown += this.ScrollViewerInputMatrixView_PreviewMouseDown;
        }

        /// <summary>
        /// Reset the knob z-order visualization when the user wants to go
        /// back to the initial state for a specific direct-out or mix bus.
        /// </summary>
        private void ScrollViewerInputMatrixView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The action is looked up by name on the data context, so renaming the view model
            // method breaks this silently at runtime.
            Action.Invoke(this.DataContext, "ResetKnobVisualization", null, null, null);
        }

        /// <summary>
        /// Reset the knob z-order visualization when the user wants to go
        /// back to the initial state for a specific direct-out or mix bus.
        /// </summary>
        private void ScrollViewerInputMatrixView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only clicks landing on the scroll viewer itself reset the view; clicks on knobs or
            // other children pass through untouched.
            if (e.MouseDevice.DirectlyOver == ScrollViewerInputMatrixView)
            {
                Action.Invoke(this.DataContext, "ResetKnobVisualization", null, null, null);

                // Handling the preview event stops the bubbling MouseDown on the same scroll
                // viewer from invoking the reset a second time.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reset the knob z-order visualization when the user wants to go
        /// back to the initial state for a specific direct-out or mix bus.
        /// </summary>
        private void UniformGridKnobContainerBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Action.Invoke(this.DataContext, "ResetKnobVisualization", null, null, null);
        }
    }
}
