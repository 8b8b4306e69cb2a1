/*
 * A Grid built from its XAML markup and exported to MEF, with a new instance made for each import.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel.Composition;

[PartCreationPolicy(CreationPolicy.NonShared)]
[Export]
public partial class ToolItem : Grid
{
    public ToolItem()
    {
        this.InitializeComponent();
    }
}
