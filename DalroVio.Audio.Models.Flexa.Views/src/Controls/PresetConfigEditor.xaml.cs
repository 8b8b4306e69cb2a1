/*
 * Code-behind that only loads the editor's content from markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

public partial class PresetConfigEditor : UserControl
{
    public PresetConfigEditor()
    {
        InitializeComponent();
    }
}
