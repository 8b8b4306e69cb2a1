/*
 * Zone group: an advanced group that carries a settable selected source entity.
 */
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common.Groups {
    public interface IZoneGroup : IAdvancedGroup, IBasicGroup {
        ISourceEntity SelectedSource { get; set; }
    }
}
