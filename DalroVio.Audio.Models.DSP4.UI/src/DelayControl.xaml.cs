/*
 * Loads its XAML layout with no added logic. The ManagerControl alias refers to the same-named
 * DelayControl in DalroVio.Audio.Controls.
 */
using DalroVio.Audio.Common;
using Caliburn.Micro;
using System.Windows.Controls;
using ManagerControl = DalroVio.Audio.Controls.DelayControl;

namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class DelayControl : UserControl
    {
        public DelayControl()
        {
            InitializeComponent();
        }
    }
}
