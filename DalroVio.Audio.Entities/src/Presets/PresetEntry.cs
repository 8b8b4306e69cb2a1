using System.ComponentModel;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Entities.Presets
{
  /// <summary>
  /// One slot of a device's preset list: its slot id in a memory area, its name, and either the
  /// status tree loaded into it (preset lists and files) or the raw preset data (device dumps).
  /// An entry with nothing stored in it is empty.
  /// </summary>
  public class PresetEntry : INotifyPropertyChanged
  {
    private byte m_Id;
    private string m_Name;
    private MemoryTypeEnum m_MemoryType;
    private AudioSystemStatusEntity m_Status;
    private byte[] m_Data;
    private bool m_IsEmpty = true;
    private bool m_IsActive;
    private bool m_IsEditable = true;
    private int m_DeviceFamilyId;
    private uint m_ModuleId;
    private ushort m_Password;
    private string m_SlotLockingPassword;
    private string m_SlotUnLockingPassword;

    public event PropertyChangedEventHandler PropertyChanged;

    public PresetEntry()
    {
    }

    /// <summary>
    /// A slot of the given memory area; it counts as empty until it has a name.
    /// </summary>
    public PresetEntry(MemoryTypeEnum memoryType, byte id, string name)
    {
      m_MemoryType = memoryType;
      m_Id = id;
      m_Name = name;
      m_IsEmpty = string.IsNullOrEmpty(name);
    }

    /// <summary>
    /// Zero-based slot id within its memory area.
    /// </summary>
    public byte Id
    {
      get { return m_Id; }
      set { if (m_Id != value) { m_Id = value; OnPropertyChanged(nameof(Id)); OnPropertyChanged(nameof(Index)); } }
    }

    /// <summary>
    /// One-based slot number as shown to the user.
    /// </summary>
    public int Index
    {
      get { return m_Id + 1; }
    }

    public string Name
    {
      get { return m_Name; }
      set { if (m_Name != value) { m_Name = value; OnPropertyChanged(nameof(Name)); } }
    }

    public MemoryTypeEnum MemoryType
    {
      get { return m_MemoryType; }
      set { if (m_MemoryType != value) { m_MemoryType = value; OnPropertyChanged(nameof(MemoryType)); } }
    }

    public AudioSystemStatusEntity Status
    {
      get { return m_Status; }
      private set { if (m_Status != value) { m_Status = value; OnPropertyChanged(nameof(Status)); } }
    }

    public byte[] Data
    {
      get { return m_Data; }
      set { if (m_Data != value) { m_Data = value; OnPropertyChanged(nameof(Data)); } }
    }

    public bool IsEmpty
    {
      get { return m_IsEmpty; }
      set { if (m_IsEmpty != value) { m_IsEmpty = value; OnPropertyChanged(nameof(IsEmpty)); } }
    }

    public bool IsActive
    {
      get { return m_IsActive; }
      set { if (m_IsActive != value) { m_IsActive = value; OnPropertyChanged(nameof(IsActive)); } }
    }

    public bool IsEditable
    {
      get { return m_IsEditable; }
      set { SetIsEditable(value); }
    }

    public int DeviceFamilyId
    {
      get { return m_DeviceFamilyId; }
      set { if (m_DeviceFamilyId != value) { m_DeviceFamilyId = value; OnPropertyChanged(nameof(DeviceFamilyId)); } }
    }

    public uint ModuleId
    {
      get { return m_ModuleId; }
      set { if (m_ModuleId != value) { m_ModuleId = value; OnPropertyChanged(nameof(ModuleId)); } }
    }

    /// <summary>
    /// Locking code of the slot as the device reports or expects it.
    /// </summary>
    public ushort Password
    {
      get { return m_Password; }
      set { if (m_Password != value) { m_Password = value; OnPropertyChanged(nameof(Password)); } }
    }

    public string SlotLockingPassword
    {
      get { return m_SlotLockingPassword; }
      set { if (m_SlotLockingPassword != value) { m_SlotLockingPassword = value; OnPropertyChanged(nameof(SlotLockingPassword)); } }
    }

    public string SlotUnLockingPassword
    {
      get { return m_SlotUnLockingPassword; }
      set { if (m_SlotUnLockingPassword != value) { m_SlotUnLockingPassword = value; OnPropertyChanged(nameof(SlotUnLockingPassword)); } }
    }

    /// <summary>
    /// Puts a status tree into the slot under the given name; the slot then holds a preset
    /// (empty only when no status came) and is active.
    /// </summary>
    public void Load(string name, AudioSystemStatusEntity status)
    {
      Name = name;
      Status = status;
      IsEmpty = status == null;
      IsActive = true;
    }

    public void SetIsEditable(bool isEditable)
    {
      if (m_IsEditable != isEditable)
      {
        m_IsEditable = isEditable;
        OnPropertyChanged(nameof(IsEditable));
      }
    }

    /// <summary>
    /// Empties the slot: name, status, data and passwords are dropped and it is editable again.
    /// Id, memory area, module, family and the active flag stay.
    /// </summary>
    public void Reset()
    {
      Name = null;
      Status = null;
      Data = null;
      Password = 0;
      SlotLockingPassword = null;
      SlotUnLockingPassword = null;
      SetIsEditable(true);
      IsEmpty = true;
    }

    /// <summary>
    /// Checks a preset binary as the preset builder writes it: the last two bytes hold, little-endian,
    /// the CRC-16 (seed 0) of every byte before them.
    /// </summary>
    public static bool ValidatePresetData(byte[] data)
    {
      if (data == null || data.Length < 2)
      {
        return false;
      }

      var stored = (ushort)(data[data.Length - 2] | (data[data.Length - 1] << 8));
      return CRC16.Compute(0, data, 0, data.Length - 2) == stored;
    }

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
