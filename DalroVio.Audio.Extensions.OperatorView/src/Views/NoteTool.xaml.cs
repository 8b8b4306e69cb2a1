/*
 * Grid-based view exported through MEF as non-shared, so every import creates a fresh instance
 * that only loads its XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NoteTool : Grid
    {
        public NoteTool()
        {
            InitializeComponent();
        }
    }
}
