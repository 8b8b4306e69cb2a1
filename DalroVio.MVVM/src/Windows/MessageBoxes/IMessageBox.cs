using System.Windows;

namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// A message box view model; GetResult gives the button the user chose.
    /// </summary>
    public interface IMessageBox
    {
        MessageBoxResult GetResult();
    }
}
