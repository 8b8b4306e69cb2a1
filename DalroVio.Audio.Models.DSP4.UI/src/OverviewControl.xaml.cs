namespace DalroVio.Audio.Models.DSP4.UI
{
   /// <summary>
   /// Interaction logic for OverviewControl.xaml
   /// </summary>
   public partial class OverviewControl
   {

      /// <summary>
      /// Initializes a new instance of the OverviewControl class.
      /// </summary>
      public OverviewControl()
      {
         // The content is the DataContext itself, shown through its matching template.
         InitializeComponent();
      }
   }
}
