/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using Armonia.Common;

using DalroVio.Windows.Extensions;
using System.Windows;

namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
   
    public partial class AddReportingUser : Window
    {    
        public AddReportingUser()
        {
            InitializeComponent();          
        }      
         
    }
}
