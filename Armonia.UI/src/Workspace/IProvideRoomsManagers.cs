/*
 * Defines a contract whose only member returns a sequence of RoomsManager objects.
 */
using DalroVio.Audio.Windows.Rooms;
using System.Collections.Generic;

namespace Armonia.UI.Workspace
{
    public interface IProvideRoomsManagers
    {
        IEnumerable<RoomsManager> GetRoomsManagers();
    }
}
