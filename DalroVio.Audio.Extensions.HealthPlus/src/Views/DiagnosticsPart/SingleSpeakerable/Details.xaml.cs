#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Windows;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart.SingleSpeakerable;

/// <summary>
///     Logica di interazione per SingleSpeakerable.Details.xaml
/// </summary>
public partial class Details : System.Windows.Controls.UserControl
{
    #region Constructors

    public Details()
    {
        InitializeComponent();
    }

    #endregion
    #region Event Handlers

    private void HistoryDeleteButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        // Both handlers do nothing but close the hosting popup.
        closeParentPopup(sender);
    }

    private void HistorySetReferenceButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        closeParentPopup(sender);
    }

    #endregion
    #region Methods

    private static void closeParentPopup(object sender)
    {
        // Walks up from the clicked element to the nearest enclosing Popup with FindParent; the
        // sender must be a DependencyObject placed inside a Popup.
        var popup = (sender as System.Windows.DependencyObject)
                    .FindParent<System.Windows.Controls.Primitives.Popup>();
        popup.IsOpen = false;
    }

    #endregion
}
