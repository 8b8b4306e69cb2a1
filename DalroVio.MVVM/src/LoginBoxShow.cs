/*
 * Parameterless signature whose call returns a WPF MessageBoxResult such as OK or Cancel.
 */
using System.Windows;

namespace DalroVio.MVVM
{
    public delegate MessageBoxResult ShowLoginBox();
}
