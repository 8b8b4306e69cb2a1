namespace DalroVio.Audio.Models.DSP4.UI
{
   /// <summary>
   /// Interaction logic for OverviewHeaderControl.xaml
   /// </summary>
   public partial class OverviewHeaderControl
   {
      /// <summary>
      /// Initializes a new instance of the OverviewHeaderControl class.
      /// </summary>
      public OverviewHeaderControl()
      {
         // The XAML holds only an empty grid, so this control shows nothing.
         InitializeComponent();
      }
   }
}
