namespace DalroVio.ArmoniaProMan.Common.MVVM.View
{
    using System.Windows;

    /// <summary>
    /// Logica di interazione per BasicShell.xaml
    /// </summary>
    public partial class BasicShell : Window
    {
        /// <summary>
        /// Default CTOR
        /// </summary>
        public BasicShell()
        {
            // Loads the XAML. ActiveItem and Description bind by Caliburn.Micro name convention.
            InitializeComponent();
        }
    }
}
