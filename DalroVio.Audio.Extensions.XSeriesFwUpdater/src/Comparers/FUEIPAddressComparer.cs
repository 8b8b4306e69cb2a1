/*
 * Sorts firmware-updatable entities by IP address through the non-generic IComparer, passing the
 * IP-address property selector to the shared main comparer.
 */
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Model;
using System.Collections;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Comparers
{
    public class FUEIPAddressComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            // Any argument that is not a FirmwareUpdatableEntity or null makes the cast throw
            // InvalidCastException.
            return FUEMainComparer.Compare((FirmwareUpdatableEntity)x, (FirmwareUpdatableEntity)y, FUEMainComparer.FUEPropertyToCompare.IPAddress);
        }
    }
}
