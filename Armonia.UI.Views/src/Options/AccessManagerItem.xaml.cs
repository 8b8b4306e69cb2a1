/*
 * Shows or hides the control's main grid based on whether the access manager grants write access
 * for changing access manager settings. The check runs again each time the control's visibility
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Security;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using DataGrid = System.Windows.Controls.DataGrid;
using MessageBox = System.Windows.MessageBox;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using UserControl = System.Windows.Controls.UserControl;

namespace Armonia.UI.Views.Options;

/// <summary>
///     Interaction logic for AccessManagerItem.xaml
/// </summary>
public partial class AccessManagerItem : UserControl
{
    public AccessManagerItem()
    {
        InitializeComponent();
        IsVisibleChanged += AccessManagerItem_IsVisibleChanged;
    }

    private void AccessManagerItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Hidden rather than Collapsed keeps the grid's layout space. The check runs when the
        // control is hidden as well as when it is shown.
        MainGrid.Visibility = AccessManager.Instance.Check("ARMONIA.ACCESSMANAGER", (int)AccessModes.Write, "Modify access manager settings")
            ? Visibility.Visible
            : Visibility.Hidden;
    }
}
