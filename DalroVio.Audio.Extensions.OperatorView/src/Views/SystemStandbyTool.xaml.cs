/*
 * Builds the standby tool from XAML. When its button loads, an enclosing designer box with no
 * height and no width set takes the button's size. MEF makes a new instance for each import.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DalroVio.Controls.Designer;
using DalroVio.Windows;

using System.ComponentModel.Composition;

[PartCreationPolicy(CreationPolicy.NonShared)]
[Export]
public partial class SystemStandbyTool
{
    /// <summary>
    /// Inizializza la classe,effettuando la deserializzazione del file XAML.
    /// </summary>
    public SystemStandbyTool()
    {
        this.InitializeComponent();
    }

    private void SysStandbyButton_OnLoaded(object sender, RoutedEventArgs e)
    {
        DesignerBoxItem parent = VisualTreeHelper.FindParent<DesignerBoxItem>(sender as DependencyObject, null, -1);

        if (parent == null)
        {
            return;
        }

        // double.NaN.Equals returns true for NaN, unlike ==. If either size is already set, for
        // example a Width of 120, the box keeps its own size and nothing is copied.
        if (!double.NaN.Equals(parent.Height) || !double.NaN.Equals(parent.Width))
        {
            return;
        }

        parent.Height = SysStandbyButton.Height;
        parent.Width = SysStandbyButton.Width;
    }
    
}
