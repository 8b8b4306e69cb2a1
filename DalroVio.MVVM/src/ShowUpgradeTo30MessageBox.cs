/*
 * Shows the message box for given versions and returns its result.
 */
using DalroVio.AutoUpdate;
using System.Collections.Generic;

namespace DalroVio.MVVM
{
    public delegate UpgradeTo30MessageBoxResult ShowUpgradeTo30MessageBox(IEnumerable<VersionDetails> versions);
}
