/*
 * Code-behind that only loads the equalizer control's content from markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

public partial class ManufacturerEqualizerControl : UserControl
{
    public ManufacturerEqualizerControl()
    {
        InitializeComponent();
    }
}
