/*
 * Holds a knob's id, name and an event id, and copies itself member by member.
 */
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class KnobStatus : ICloneable<KnobStatus>
    {
        #region Public Properties

        public uint Id { get; set; }

        public string EventId { get; set; }

        public string Name { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Every member is a uint or an immutable string, so this shallow copy is fully
        /// independent.
        /// </summary>
        public KnobStatus Clone()
        {
            return new KnobStatus
            {
                Id = Id,
                EventId = EventId,
                Name = Name
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
