using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// One locking change of a lock configuration: the attribute it locks and the locking wanted.
    /// </summary>
    public class LockingChange
    {
        public LockableAttribute LockableAttribute { get; }

        public LockingType Type { get; }

        public LockingChange(LockableAttribute lockableAttribute, LockingType type)
        {
            LockableAttribute = lockableAttribute;
            Type = type;
        }
    }
}
