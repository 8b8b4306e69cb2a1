using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSeries;

/// <summary>
/// Logica di interazione per OverviewControl.xaml
/// </summary>
public partial class OverviewControl : UserControl
{
   /// <summary>
   /// Markup only; this control holds no state or event handling.
   /// </summary>
   public OverviewControl()
   {
      InitializeComponent();
   }
}
