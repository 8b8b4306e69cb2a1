/*
 * Exported code-behind for the property editor marked IDisplayConfiguration<IAmLinkableToChannel>;
 * its constructor only loads the control's XAML content through InitializeComponent.
 */
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties
{
    /// <summary>
    /// Interaction logic for LinkableToChannelToolProperties.xaml
    /// </summary>
    [Export]
    public partial class LinkableToChannelToolProperties : UserControl, IDisplayConfiguration<IAmLinkableToChannel>
    {
        public LinkableToChannelToolProperties()
        {
            InitializeComponent();
        }
    }
}
