/*
 * A factory delegate builds the message box from version details; the box exposes its Result.
 */
using DalroVio.AutoUpdate;
using System.Collections.Generic;

namespace DalroVio.MVVM
{
    public delegate IUpgradeTo30MessageBox CreateUpgradeTo30MessageBox(IEnumerable<VersionDetails> versions);

    public interface IUpgradeTo30MessageBox
    {
        UpgradeTo30MessageBoxResult Result { get; }
    }
}
