// Stand-in for Divelements.SandRibbon.ButtonGroup: a row of ribbon buttons shown side by side.
using System.Windows;
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public class ButtonGroup : ItemsControl
    {
        static ButtonGroup()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var template = new ItemsPanelTemplate(panel);
            template.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(ButtonGroup), new FrameworkPropertyMetadata(template));
        }
    }
}
