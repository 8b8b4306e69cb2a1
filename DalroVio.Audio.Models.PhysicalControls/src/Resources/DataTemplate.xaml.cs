namespace DalroVio.Audio.Models.PhysicalControls.Resources
{
    /// <summary>
    /// Logica di interazione per DataTemplate.xaml
    /// </summary>
    public partial class DataTemplate : System.Windows.ResourceDictionary
    {
        /// <summary>
        /// Code-behind for the DataTemplate.xaml resource dictionary; the constructor adds nothing.
        /// </summary>
        public DataTemplate()
        {
        }
    }
}
