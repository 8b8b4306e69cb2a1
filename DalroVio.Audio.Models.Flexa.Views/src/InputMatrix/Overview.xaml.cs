using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.InputMatrix;

/// <inheritdoc cref="Grid" />
/// <summary>
///   Interaction logic for Overview.xaml
/// </summary>
public partial class Overview
{
    #region Construction

    public Overview()
    {
        // Only builds the XAML tree; matrix items come from the named items control.
        InitializeComponent();
    }

    #endregion
}
