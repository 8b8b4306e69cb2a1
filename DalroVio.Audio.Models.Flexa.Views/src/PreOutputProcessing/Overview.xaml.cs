using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.PreOutputProcessing;

/// <inheritdoc cref="Grid" />
/// <summary>
///   Interaction logic for Overview.xaml
/// </summary>
public partial class Overview
{
    #region Construction

    /// <summary>
    /// Only builds the XAML tree; the grid holds no code-behind logic, so layout changes belong in
    /// Overview.xaml.
    /// </summary>
    public Overview()
    {
        InitializeComponent();
    }

    #endregion
}
