/*
 * Memory slot descriptions: an abstract base holds a description, a preset count, a memory type
 * and an access mode. The subclasses attach the slot to a module, to a device family, or to no
 * owner. Each subclass's copying constructor hands the source slot to the base, which copies those
 * four values. This lets an existing slot description be reused under a new owner.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public abstract class MemorySlot : IMemorySlot
    {
        protected string m_Description;
        protected int m_NumberOfPresets;
        protected MemoryTypeEnum m_MemoryType;
        protected MemoryAccessEnum m_MemoryAccess;


        #region Construction

        /// <summary>
        /// The description starts as an empty string rather than null, and the other values keep
        /// their type defaults.
        /// </summary>
        public MemorySlot()
        {
            this.m_Description = string.Empty;
        }

        /// <summary>
        /// Copies the four IMemorySlot values from s, which is dereferenced directly and so must
        /// not be null.
        /// </summary>
        public MemorySlot(IMemorySlot s)
        {
            this.m_Description = s.Description;
            this.m_MemoryAccess = s.MemoryAccess;
            this.m_MemoryType = s.MemoryType;
            this.m_NumberOfPresets = s.NumberOfPresets;
        }

        #endregion Construction

        #region IMemorySlot Members

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public int NumberOfPresets
        {
            get { return m_NumberOfPresets; }
            set { m_NumberOfPresets = value; }
        }

        public MemoryTypeEnum MemoryType
        {
            get { return m_MemoryType; }
            set { m_MemoryType = value; }
        }

        public MemoryAccessEnum MemoryAccess
        {
            get { return m_MemoryAccess; }
            set { m_MemoryAccess = value; }
        }

        #endregion IMemorySlot Members
    }

    public class ModuleMemorySlot : MemorySlot
    {
        protected IModule m_Module;

        #region Construction

        public ModuleMemorySlot()
        {
        }

        /// <summary>
        /// Takes the slot values from s and keeps a reference to m. The parameterless constructor
        /// leaves Module null until it is set.
        /// </summary>
        public ModuleMemorySlot(IModule m, IMemorySlot s)
            : base(s)
        {
            m_Module = m;
        }

        #endregion Construction

        public IModule Module
        {
            get { return m_Module; }
            set { m_Module = value; }
        }
    }

    public class DeviceFamilyMemorySlot : MemorySlot
    {
        protected IDeviceFamily m_DeviceFamily;

        #region Construction

        public DeviceFamilyMemorySlot()
        {
        }

        public DeviceFamilyMemorySlot(IDeviceFamily f, IMemorySlot s)
            : base(s)
        {
            m_DeviceFamily = f;
        }

        #endregion Construction

        public IDeviceFamily DeviceFamily
        {
            get { return m_DeviceFamily; }
            set { m_DeviceFamily = value; }
        }
    }

    public class FileMemorySlot : MemorySlot
    {
        #region Construction

        public FileMemorySlot()
        {
        }

        public FileMemorySlot(IMemorySlot s)
            : base(s)
        {
        }

        #endregion Construction
    }
}
