/*
 * Code-behind whose constructor only loads content defined in markup; it adds no properties or
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Entities.RoutingLayout;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

public partial class ManufacturerLayerControl : UserControl
{
    public ManufacturerLayerControl()
    {
        InitializeComponent();
    }
}
