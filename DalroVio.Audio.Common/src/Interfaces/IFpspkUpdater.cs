/*
 * Updates Fpspk libraries on one or many remote entities and gives the last library version for a
 * model. It also exposes a Refreshed event, a Refresh call and an IsUpdating flag.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IFpspkUpdater
    {
        event EventHandler Refreshed;
        bool IsUpdating { get; }
        int GetLastLibraryVersion(IEntityModel model);
        void Refresh();
        bool TryUpdateLibrary(IRemoteableEntity entity);
        bool TryUpdateLibrary(IEnumerable<IRemoteableEntity> entity);
    }
}
